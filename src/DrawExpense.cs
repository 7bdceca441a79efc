/*
 * Holds one draw request: draw type, machine id, cost item and amount, IsDrawAgain, and UI
 * references.
 */
using UnityEngine;


public class DrawExpense
{
    public eDrawPlane eDrawType;
    public int DrawMachineId;
    public ItemData CostItem;
    public int DrawCost;
    public bool IsDrawAgain;

    public DrawMachineUI MachineSubUI;
    public DrawCard_New2UIView NewMachineUI;
    public UnknowBoxGetNewRole UnknowBox;
}
