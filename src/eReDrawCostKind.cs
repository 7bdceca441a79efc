/*
 * Redraw cost kinds: diamond is 0 and gold is 1.
 */
using UnityEngine;

public enum eReDrawCostKind
{
	diamond = 0,
	gold
}
