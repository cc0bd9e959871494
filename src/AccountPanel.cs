using UnityEngine;

/// <summary>アカウント: 新しい名前とパスをサーバーで登録し、端末に残す</summary>
public class AccountPanel : AbstractPanel
{
	public UILabel NameLabel;

	public UIInput NameInput;

	public UIInput PassInput;

	public void Initialize()
	{
		addCommonParts(SystemText.Account.GetText());
		initialize();
		NameLabel.text = WorldData.MyAccountName;
		playSE("se_winopen");
	}

	/// <summary>
	/// The server renames the account (it refuses an empty name or pass, or a name in use); on
	/// success the new name and pass are kept on the device. Either way the player is told.
	/// </summary>
	public void RenameButtonClick()
	{
		string name = NameInput.value;
		string pass = PassInput.value;
		new AccRenameRequest(name, pass, request => {
			WorldData.SaveAccount(name, pass, -1, null, false);
			Root.AddAlertPanel(AbstractRoot.AlertType.Normal, string.Format(SystemText.AccountRenamed.GetText(), name),
				new AlertPanel.ButtonParam(SystemText.Close.GetText(), gameObject, "CloseButtonClick", true, AtlasImage.button_foot_green));
		}, request => {
			Root.AddAlertPanel(AbstractRoot.AlertType.Normal, string.Format(SystemText.AccountRenameError.GetText(), request.ErrorText),
				new AlertPanel.ButtonParam(SystemText.Close.GetText(), null, null, true, AtlasImage.button_foot_green));
		});
		playSE("se_ok");
	}
}
