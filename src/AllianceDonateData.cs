/*
 * Turns delimited table text into AllianceDonateData rows and answers donation questions about a
 * loaded row. InstantiateObjBySwitchCaseEnumAll treats the first line as the header and hands each
 * later line to SetField. SetField assigns tokens by column position and logs, rather than throws,
 * when a token is bad. After loading, GetGainObjName_outValue reads from a lazily built, cached
 * list of label/value pairs, and IsCantDonate checks the held amount in ItemModule against
 * costAmount.
 */
using System.Collections.Generic;
using System.Reflection;
using System;
using System.Linq;

using UnityEngine;

public class AllianceDonateData
{
	public int    donateID;
	[LanguageCheck( LanguageCheckAttribute.LanguageType._language )]//設定此屬性值，即篩選excel會翻譯的欄位
	public string name;
	public string icon;
	public ItemData costItemID;
	public int    costAmount;
	public int    creditAmount;
	public ItemData feebackItemID1;
	public int    feebackItemAmount1;
	public ItemData feebackItemID2;
	public int    feebackItemAmount2;

	//================================
	//以下為客戶端程式使用的欄位，非excel欄位
	//================================

	#region //客端使用欄位不變動

	private class GetObj
	{
		public string Name;
		public string Value;
	}

	#endregion //客端使用欄位不變動

	/// <summary>
	/// Built once on first use and never rebuilt, so later changes to creditAmount or the feedback
	/// fields are not reflected.
	/// </summary>
	private List<GetObj> m_lzt_getObj;

	public AllianceDonateData ()
	{
	}

	/// <summary>
	/// lines[0] is read without a check, so text that ParseToLines turns into no lines throws
	/// IndexOutOfRangeException; a header-only text returns an empty array.
	/// </summary>
	public static AllianceDonateData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<AllianceDonateData> lzt_obj = new List<AllianceDonateData>();

		string[] lines = iAllDataText.ParseToLines().ToArray();
		string[] fieldNames = lines[ 0 ].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );

		// FieldInfo objects obtain from field objects.
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(AllianceDonateData), lines[ 0 ].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

		// Starts at 1 to skip the header; every data line yields one object, even if all its
		// tokens fail to parse.
		for ( int lineIdx = 1; lineIdx < lines.Length; lineIdx++ )
		{
			AllianceDonateData temp = new AllianceDonateData();

			SetField( ref temp, fieldNames, fieldInfos, lines[ lineIdx ] );

			lzt_obj.Add( temp );

		}//for ( int lineIdx = 1; lineIdx < lines.Length; lineIdx++ )

		return lzt_obj.ToArray();
	}

	/// <summary>
	/// Fields are chosen by token position alone and iFieldNames is not consulted, so data columns
	/// must follow the case order below. Missing trailing tokens leave fields at their defaults
	/// without a log.
	/// </summary>
	static void SetField( ref AllianceDonateData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine )
	{
		string[] tokens = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );

		for ( int idx = 0; idx < tokens.Length; idx++ )
		{
			switch ( idx )//從excel欄位數量而定，非index
			{
				case 0:
					try
					{
						ref_obj.donateID = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：donateID , value = {1} , Error：{2}", "AllianceDonateData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 1:
					try
					{
						// Stored before translating, so if the translation block throws, the catch
						// logs it and the raw text remains.
						ref_obj.name = tokens[ idx ];

						#region//翻譯相關

						if ( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw )
						{
						}
						else
						{
							// Taken by column position, so iFieldInfos[1] must describe name for
							// its attributes to be tested.
							FieldInfo fieldInfo = iFieldInfos[idx];

							Attribute[] attrs = Attribute.GetCustomAttributes(fieldInfo);

							foreach ( Attribute attr in attrs )
							{
								// NULL in any letter case, e.g. "null", or -1 stays as the raw
								// token.
								if ( tokens[ idx ].ToUpper().Equals("NULL") || tokens[ idx ].ToUpper().Equals("-1") )
								{
									continue;
								}

								// Exact type comparison, so a subclass of LanguageCheckAttribute
								// does not match; each match translates the raw token, so results
								// never chain.
								if ( attr.GetType() == typeof( LanguageCheckAttribute ) )
								{
									ref_obj.name =
									Singleton<LanguageModule>.Ins.ConvertToTargetLanguage( tokens[ idx ] );
								}
							}//foreach ( Attribute attr in attrs )
						}

						#endregion

					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：name , value = {1} , Error：{2}", "AllianceDonateData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 2:
					try
					{
						// icon is declared without LanguageCheckAttribute, so unless the field at
						// iFieldInfos[2] has one, the loop below keeps the raw token.
						ref_obj.icon = tokens[ idx ];

						#region//翻譯相關

						if ( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw )
						{
						}
						else
						{
							FieldInfo fieldInfo = iFieldInfos[idx];

							Attribute[] attrs = Attribute.GetCustomAttributes(fieldInfo);

							foreach ( Attribute attr in attrs )
							{
								if ( tokens[ idx ].ToUpper().Equals("NULL") || tokens[ idx ].ToUpper().Equals("-1") )
								{
									continue;
								}

								if ( attr.GetType() == typeof( LanguageCheckAttribute ) )
								{
									ref_obj.icon =
									Singleton<LanguageModule>.Ins.ConvertToTargetLanguage( tokens[ idx ] );
								}
							}//foreach ( Attribute attr in attrs )
						}

						#endregion

					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：icon , value = {1} , Error：{2}", "AllianceDonateData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 3:
					try
					{
						ref_obj.costItemID = null;
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：costItemID , value = {1} , Error：{2}", "AllianceDonateData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 4:
					try
					{
						ref_obj.costAmount = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：costAmount , value = {1} , Error：{2}", "AllianceDonateData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 5:
					try
					{
						ref_obj.creditAmount = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：creditAmount , value = {1} , Error：{2}", "AllianceDonateData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 6:
					try
					{
						ref_obj.feebackItemID1 = null;
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：feebackItemID1 , value = {1} , Error：{2}", "AllianceDonateData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 7:
					try
					{
						ref_obj.feebackItemAmount1 = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：feebackItemAmount1 , value = {1} , Error：{2}", "AllianceDonateData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 8:
					try
					{
						ref_obj.feebackItemID2 = null;
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：feebackItemID2 , value = {1} , Error：{2}", "AllianceDonateData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				case 9:
					try
					{
						ref_obj.feebackItemAmount2 = int.Parse(tokens[ idx ]);
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat("excel：{0} , field：feebackItemAmount2 , value = {1} , Error：{2}", "AllianceDonateData", tokens[ idx ].ToString(), e.ToString());
					}
					break;
				// Hit once per surplus token: a 12-token row logs this twice, and a trailing
				// splitter adds an empty surplus token.
				default:
					Debug.LogError("資料數量與欄位數量不符");
					break;
			}//switch ( idx )
		}//for ( int idx = 0; idx < tokens.Length; idx++ )
	}

	/// <summary>
	/// An index at or beyond the row count yields empty strings for both outputs; a negative index
	/// reaches the List indexer, which throws ArgumentOutOfRangeException.
	/// </summary>
	public string GetGainObjName_outValue( int iIdx ,out string iOut_Value )
	{
		if ( null == m_lzt_getObj )
		{
			CreateLzt_GetObjInfo();
		}

		if ( iIdx < m_lzt_getObj.Count )
		{
			GetObj obj = m_lzt_getObj[ iIdx ];
			iOut_Value = obj.Value;
			return obj.Name;
		}
		
		iOut_Value = string.Empty;
		return string.Empty;
	}

	/// <summary>
	/// 是否不足以捐贈
	/// </summary>
	public bool IsCantDonate()
	{
		// True only when the held amount is strictly below costAmount: holding 100 against a cost
		// of 100 gives false, holding 99 gives true. costItemID and the returned item are
		// dereferenced without a null check.
		return Singleton<ItemModule>.Ins.GetItem( costItemID.itemID ).amount < costAmount;
	}

	/// <summary>
	/// 是否為鑽石捐贈
	/// </summary>
	public bool IsDonateByDiamond()
	{
		return costItemID.IsDiamond();
	}

	public bool IsDonateByCoin()
	{
		return costItemID.IsCoin();
	}

	private void CreateLzt_GetObjInfo()
	{
		// Capacity 4 covers the two fixed rows plus up to two feedback rows; with only
		// feebackItemID1 set the list has 3 rows, so index 3 returns empty strings.
		m_lzt_getObj = new List<GetObj>( 4 );

		//本局經驗 / 本局貢獻 / 獲得獎勵1 / 獲得獎勵2
		m_lzt_getObj.Add( CreateGetObj( Singleton<SettingsModule>.Ins.GetGameText( eGameText.UIPhrase.AllianceUI.exp ) , string.Format( Singleton<SettingsModule>.Ins.GetGameText( eGameText.UIPhrase.Global.plusOne_text ), creditAmount ) ) );
		// Both fixed rows take their value from creditAmount: the first through the plusOne_text
		// template's {0} placeholder, this one as a plain number.
		m_lzt_getObj.Add( CreateGetObj( Singleton<SettingsModule>.Ins.GetGameText( eGameText.UIPhrase.AllianceUI.contribution ) , creditAmount.ToString() ) );

		if ( feebackItemID1 != null )
			m_lzt_getObj.Add( CreateGetObj( feebackItemID1.name , feebackItemAmount1.ToString() ) );

		if ( feebackItemID2 != null )
			m_lzt_getObj.Add( CreateGetObj( feebackItemID2.name , feebackItemAmount2.ToString() ) );
	}

	private GetObj CreateGetObj( string iName , string iValue )
	{
		return new GetObj() { Name = iName, Value = iValue };
	}
}//AllianceDonateData
