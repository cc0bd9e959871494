/*
 * Shows the arena result with the win count and current score, pausing animals in Etc mode while
 * open and resuming them on Close.
 */
using UnityEngine;



/// <summary>
/// 武道大会勝者判定画面.
/// </summary>
public class PvpResultPanel : AbstractPanel {
	public UILabel WinningCountLabel;

	public UILabel NowPointLabel;

	public void Initialize( UserArenaData arenaData, CloseDelegate closeDelegate ) {
		WorldData.PauseAllAnimals(WorldData.PauseMode.Etc);

		initialize();

		this.closeDelegate = closeDelegate;

		if ( arenaData != null ) {
			int countBattles = arenaData.CountBattles;
			int currentScore = arenaData.CurrentScore;

			if ( WinningCountLabel != null ) {
				string textFormat;
				// The format depends on the count: 10 or more uses WinningFormat2, 2 to 9 uses
				// WinningFormat, and 0 or 1 uses WinFormat. For example, 5 battles picks
				// WinningFormat.
				if ( countBattles >= 10 ) {
					textFormat = SystemTextExt.GetText(SystemText.WinningFormat2);
				} else if ( countBattles >= 2 ) {
					textFormat = SystemTextExt.GetText(SystemText.WinningFormat);
				} else {
					textFormat = SystemTextExt.GetText(SystemText.WinFormat);
				}
				WinningCountLabel.text = string.Format( textFormat, countBattles );
			}
			if ( NowPointLabel != null ) {
				NowPointLabel.text = currentScore.ToString();
			}
		}
	}

	public override void Close() {
		WorldData.ResumeAllAnimals(WorldData.PauseMode.Etc);
		base.Close();
	}
}
