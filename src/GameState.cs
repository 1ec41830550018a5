using UnityEngine;

// Token: 0x020000A6 RID: 166
public enum GameState
{
	// Token: 0x0400061C RID: 1564
	GameAwake,
	// Token: 0x0400061D RID: 1565
	GameStart,
	// Token: 0x0400061E RID: 1566
	GameUpdate,
	// Token: 0x0400061F RID: 1567
	GameReward,
	// Token: 0x04000620 RID: 1568
	GameStop,
	// Token: 0x04000621 RID: 1569
	GameEnd
}
