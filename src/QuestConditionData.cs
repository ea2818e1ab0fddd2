/*
 * Holds serializable quest progress: a state per quest, kill counters by species, counts of inn
 * and bar visits, world moves, camps and village visits, and two inn flags. SetQuestData
 * overwrites this instance's fields with those of another instance.
 */
using UnityEngine;

[System.Serializable]
public class QuestConditionData {

	/// <summary>
	/// Sized to 86 entries. SetQuestData copies into it without resizing.
	/// </summary>
	public QuestState[] questState=new QuestState[86];

	// 슬라임킬
	public int killThe_SlimeSpecies;

	// 고블린킬
	public int killThe_GoblinSpecies;

	// 오크킬
	public int killThe_OrcSpecies;

	// 트롤킬
	public int killThe_TrollSpecies;

	// 엘프킬
	public int killThe_ElfSpecies;

	// 하피킬
	public int killThe_HarpySpecies;

	// 골렘킬
	public int killThe_GolemSpecies;

	// 사이클롭스킬
	public int killThe_CyclopsSpecies;

	// 미노타우르스킬
	public int killThe_MinotaurSpecies;

	// 다크엘프킬
	public int killThe_DarkElfSpecies;

	// 나무골렘킬
	public int killThe_WoodGolemBoss;

	// 오우거킬
	public int killThe_Ogre;

	//여관 방문
	public int visitInnCount;

	//술집 방문
	public int visitBarCount;

	//월드변경
	public int moveWorldCount;


	//야영실행
	public int encampmentCount;
	//여관퀘가있는데 나갈 때
	public bool visitInnOut;
	//여관에 조건대로 들어갈 때
	public bool visitInn;

	//마을
	public int visitVilleage;

	public void SetQuestData(QuestConditionData questConditionData)
	{
		// Copies only where the two arrays overlap. A source with 80 entries fills 0..79 and
		// leaves 80..85 unchanged, and a longer source's extra entries are ignored.
		for(int i=0;i<((questConditionData.questState.Length<=questState.Length)?questConditionData.questState.Length:questState.Length);i++)
		{
			this.questState[i]=questConditionData.questState[i];
		}

		// Each counter and flag is copied by name, so a new field carries over only if it is added
		// here too.
		killThe_SlimeSpecies=questConditionData.killThe_SlimeSpecies;
		killThe_GoblinSpecies=questConditionData.killThe_GoblinSpecies;
		killThe_OrcSpecies=questConditionData.killThe_OrcSpecies;
		killThe_TrollSpecies=questConditionData.killThe_TrollSpecies;
		killThe_ElfSpecies=questConditionData.killThe_ElfSpecies;
		killThe_HarpySpecies=questConditionData.killThe_HarpySpecies;
		killThe_GolemSpecies=questConditionData.killThe_GolemSpecies;
		killThe_CyclopsSpecies=questConditionData.killThe_CyclopsSpecies;
		killThe_MinotaurSpecies=questConditionData.killThe_MinotaurSpecies;
		killThe_DarkElfSpecies=questConditionData.killThe_DarkElfSpecies;
		killThe_WoodGolemBoss=questConditionData.killThe_WoodGolemBoss;
		killThe_Ogre=questConditionData.killThe_Ogre;

		visitInnCount=questConditionData.visitInnCount;
		visitBarCount=questConditionData.visitBarCount;

		moveWorldCount=questConditionData.moveWorldCount;

		encampmentCount=questConditionData.encampmentCount;

		visitInnOut=questConditionData.visitInnOut;
		visitInn=questConditionData.visitInn;

		visitVilleage=questConditionData.visitVilleage;
	}
}
