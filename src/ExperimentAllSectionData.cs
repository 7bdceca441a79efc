/*
 * Two plain data holders: ExperimentTeamData pairs an energy value with an int-keyed float
 * dictionary, and ExperimentAllSectionData bundles three int IDs that its constructor sets.
 */
using System.Collections.Generic;

public class ExperimentTeamData
{
	public int TeamEnergy;
	public Dictionary<int,float> TeamBloodList = new Dictionary<int, float>();
	public ExperimentTeamData()
	{
	}
	public ExperimentTeamData(Dictionary<int,float> TeamInfo,int iTeamEnergy = 0)
	{
		// Stores the caller's dictionary reference, not a copy.
		this.TeamBloodList = TeamInfo;
		this.TeamEnergy = iTeamEnergy;
	}
}
public class ExperimentAllSectionData
{
	public int ExPerimentSectionID ;
	public int ExPerimentLineUpID ;
	public int ExPerimentBuffID ;
	public ExperimentAllSectionData(int iSectionID,int iLineUpID,int BuffID)
	{
		this.ExPerimentSectionID = iSectionID  ;
		this.ExPerimentLineUpID = iLineUpID  ;
		this.ExPerimentBuffID = BuffID;
	}
}
