/*
 * Picks skill targets for an actor. SelectTargets builds an ActorSelect, which fetches candidates
 * from ActorController using the requester's team and the wanted team, then hands itself to a
 * SortByNormalType sorter that returns the chosen actors. ActorSort subclasses decide the
 * selection, and SortDataList gives them a shared helper that sorts by value, then by value2, and
 * keeps the first iNeedCount.
 */
using System;
using System.Collections.Generic;

public class SkillTargetSelectManager : DataModuleBase
{
    public static SkillTargetSelectManager Ins { get { return Singleton<SkillTargetSelectManager>.Ins; } }
    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

	/// <summary>
	/// cmd 15
	/// </summary>
	/// <param name="iRequester"></param>
	/// <param name="iTargetTema"></param>
	/// <param name="iTargetType"></param>
	/// <param name="iNeedCount"></param>
	/// <returns></returns>
	public Actor[] SelectTargets( Actor iRequester, eTargetTeam iTargetTema, SkillEnum.eTargetType iTargetType, int iNeedCount)
	{
		ActorSelect iSelect = new ActorSelect( iRequester, iTargetTema, iTargetType, iNeedCount );
		return iSelect.GetTargets();
	}
}

class ActorSelect
{
	public ActorSort TargetSort;
	public SkillEnum.eTargetType TargetType;
	public eTargetTeam TargetTema;
	public Actor Requester;
	public int NeedCount;

	public Actor[] Candidate;

	public ActorSelect(Actor iRequester, eTargetTeam iTargetTema, SkillEnum.eTargetType iType, int iNeedCount )
	{
		TargetSort = new SortByNormalType();
		TargetType = iType;
		Requester = iRequester;
		TargetTema = iTargetTema;
		NeedCount = iNeedCount;
		// Candidates are captured once, at construction, so actors that die later stay in the
		// array until RemoveDead runs.
		Candidate = Singleton<ActorController>.Ins.GetActorsByTeamType( iRequester.actorData.TeamType, iTargetTema, -1 );
	}

	public Actor[] GetTargets()
	{
		return TargetSort.GetActors( this );
	}

	/// <summary>
	/// Replaces Candidate with a new array of the living actors and leaves a null Candidate as it
	/// is.
	/// </summary>
	public void RemoveDead()
	{
		List<Actor> tempList = new List<Actor>();

		//clone a list to avoid executing error
		if (Candidate == null)
			return;
		
		for( int i = 0; i < Candidate.Length; i++ )
		{
			if (!Candidate[i].IsDead)
			{
				tempList.Add(Candidate[i]);
			}
		}
		Candidate = tempList.ToArray();
	}
}

abstract class ActorSort
{
	/// <summary>
	/// The values act as the sign in SortDataList's comparer.
	/// </summary>
	public enum SortType
	{
		Low = -1,
		High = 1
	}

	public abstract Actor[] GetActors( ActorSelect select);

	/// <summary>
	/// Sort C# List by actor data.
	/// </summary>
	/// <param name="list"> Sort list.</param>
	/// <param name="type"> Sort Type (low to high or so)</param>
	/// <param name="iNeedCount">return actor count </param>
	/// <returns></returns>
	public Actor[] SortDataList( List<ActorSortData<float>> list, SortType type, int iNeedCount)
	{
		List<Actor> actorList = new List<Actor>();
		list.Sort(delegate(ActorSortData<float> x, ActorSortData<float> y)
		          {
			int result = x.value.CompareTo(y.value);
			if( result == 0 )
				result = x.value2.CompareTo( y.value2 );
			// High (1) negates the comparison, giving a descending order, and Low gives an
			// ascending one. Example: values 3 and 7 with High put 7 first.
			return -(int)type * result;
		});
		// The input list is sorted in place. Zero or a negative iNeedCount gives an empty array,
		// and a count above the list length returns every actor.
		for (int i = 0; i < list.Count; i ++)
		{
			if (i < iNeedCount )
			{
				actorList.Add( list[i].actor );
			}
			else
				break;
		}
		return actorList.ToArray();
	}
}
