/*
 * Adds a Go button to a human list cell. The button shows only for a living human while the player
 * is neither home-restrained nor in dead view. A click asks the parent panel to confirm the trip,
 * or opens the premium panel without premium.
 */
using UnityEngine;



public class RegisterListCell : HumanListCell {
	public UIButton GoButton;

	public override void Initialize( HumanListPanel parentPanel, HumanData human ) {
		base.Initialize(parentPanel, human);

		if ( GoButton != null ) {
			GoButton.gameObject.SetActive( isEnableGoButton );
		}
	}

	private bool isEnableGoButton { get {
		if ( playerData.IsHomeRestraint || playerData.IsDeadViewPC ) {
			return false;
		}

		return ( human != null ) && human.IsLiving;
	} }

	public void GoButtonClick() {
		// Rechecked on click because the player's state may have changed since the cell was drawn.
		if ( isEnableGoButton ) {
			// Assumes the parent panel is a RegisterListPanel; any other parent makes the cast
			// throw.
			if ( PremiumData.IsPremium ) {
				((RegisterListPanel)parentPanel).GoMeetConfirm( human );
			} else {
				Root.AddPremiumPanel( PremiumPanel.Mode.Induction, premiumPanelClosed );
			}
			playSE("se_ok");
		}
	}
	private void premiumPanelClosed() {
	}
}
