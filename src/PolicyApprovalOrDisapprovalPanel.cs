/*
 * Runs the vote on the current policy as a chain of alert panels: Initialize either closes at once
 * when CurrentPolicy is Unknown or pauses animals and shows the approve/disapprove alert; either
 * button records the choice and shows a confirm alert, whose Back returns to the first alert and
 * whose OK saves the vote, calls the vote callback and closes. Alert buttons call these methods by
 * name on this gameObject, so the method names must match the strings.
 */
using UnityEngine;

/// <summary>
/// 政策賛否パネル
/// </summary>
public class PolicyApprovalOrDisapprovalPanel : AbstractPanel
{
	/// <summary>現在の法案</summary>
	ParliamentaryData.Policy currentPolicy;
	/// <summary>  賛否</summary>
	bool isApproval;
	/// <summary>投票時チェック用</summary>
	protected VoteDelegate voteDelegate = null;

	/// <summary>
	/// 投票後デリゲートの定義
	/// </summary>
	public delegate void VoteDelegate();

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="voteFunc"></param>
	/// <param name="closeFunc"></param>
	public void Initialize(VoteDelegate voteFunc, CloseDelegate closeFunc)
	{
		// 親の初期化
		base.initialize();

		voteDelegate = voteFunc;
		closeDelegate = closeFunc;

		currentPolicy = WorldData.SaveData.CurrentPolicy;
		// With no current policy nothing is paused and the panel closes immediately.
		if (currentPolicy != ParliamentaryData.Policy.Unknown)
		{
			WorldData.PauseAllAnimals(WorldData.PauseMode.Etc);
			createPolicySelectAlert();
		}
		else
		{
			Close();
		}
	}

	/// <summary>
	/// 法案選択アラート
	/// </summary>
	private void createPolicySelectAlert()
	{
		string nextPolicy;
		// Example: current A and target B shows B as the next policy; when target equals current
		// the PolicyNotChange text is used instead.
		if (currentPolicy != WorldData.SaveData.TargetPolicy)
		{
			nextPolicy = WorldData.SaveData.Policy2String(WorldData.SaveData.TargetPolicy);
		}
		else
		{
			nextPolicy = SystemTextExt.GetText(SystemText.PolicyNotChange);
		}

		// 強制変更
		string title = WorldData.SaveData.DiscussionTitle;
		string script = string.Format(SystemTextExt.GetText(SystemText.PolicyDiscussionMessage), nextPolicy, WorldData.SaveData.Policy2String(currentPolicy));
		Root.AddAlertPanel(AbstractRoot.AlertType.Normal, script,
			new AlertPanel.ButtonParam[]  {
				new AlertPanel.ButtonParam(SystemTextExt.GetText(SystemText.Disapproval), gameObject, "DisapprovalButtonClick", true, AtlasImage.button_foot_green),
				new AlertPanel.ButtonParam(SystemTextExt.GetText(SystemText.Approval), gameObject, "ApprovalButtonClick", true, AtlasImage.button_foot_green)
			}, title);
	}

	/// <summary>
	/// 「賛成」ボタン クリック
	/// </summary>
	public void ApprovalButtonClick()
	{
		playSE("se_ok");
		// isApproval is kept on the panel so the confirm alert and confirmOKButtonClick read the
		// same choice.
		isApproval = true;
		createConfirmAlert();
	}

	/// <summary>
	/// 「反対」ボタン クリック
	/// </summary>
	public void DisapprovalButtonClick()
	{
		playSE("se_ok");
		isApproval = false;
		createConfirmAlert();
	}
	
	/// <summary>
	/// 確認のアラートを表示
	/// </summary>
	private void createConfirmAlert()
	{
		// 確認のアラートを表示
		string script = string.Format(SystemTextExt.GetText(SystemText.PolicyConfirm), isApproval ? SystemTextExt.GetText(SystemText.Approval) : SystemTextExt.GetText(SystemText.Disapproval));
		Root.AddAlertPanel(AbstractRoot.AlertType.Normal, script,
			new AlertPanel.ButtonParam[]  {
				new AlertPanel.ButtonParam(SystemTextExt.GetText(SystemText.Back), gameObject, "confirmCloseButtonClick", true, AtlasImage.button_foot_green),
				new AlertPanel.ButtonParam(SystemTextExt.GetText(SystemText.OK), gameObject, "confirmOKButtonClick", true, AtlasImage.button_foot_green)
			}, null);
	}

	/// <summary>
	/// アラートから票入力へ戻る
	/// </summary>
	void confirmCloseButtonClick()
	{
		playSE("se_cancel");
		createPolicySelectAlert();
	}

	/// <summary>
	/// アラートから投票する
	/// </summary>
	void confirmOKButtonClick()
	{
		playSE("se_ok");
		// The vote is saved before voteDelegate runs, so the callback sees the updated state; the
		// delegate may be null.
		WorldData.SaveData.SetApprovalOrDisapproval(WorldData.PlayerData,isApproval);
		
		// 投票後に画面を更新させる
		if(voteDelegate != null)
		{
			voteDelegate();
		}
		
		Close();
	}

	/// <summary>
	/// パネルを閉じる前の処理
	/// </summary>
	public override void Close()
	{
		// Resumes the PauseMode.Etc pause taken in Initialize.
		WorldData.ResumeAllAnimals(WorldData.PauseMode.Etc);
		base.Close();
	}
}
