/*
 * Builds the parliament board: Initialize pauses world animals under PauseMode.Etc (Close resumes
 * them), creates member and message rows from data when none were assigned in the inspector, then
 * fills each row by index from the leaders' members list and the saved bulletin board messages,
 * hiding rows that have no entry. Member detail buttons get an IdObject holding their row index,
 * which MemberDetailsButtonClick reads back from UIButton.current to open that member's profile.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParliamentaryPanel : AbstractPanel
{
	public UILabel LeaderJobLabel;
	public UILabel LeaderNameLabel;
	public GameObject[] MemberObjects;
	public GameObject[] MessageObjects;


	public void Initialize ()
	{
		// 共通パーツの追加
		addCommonParts(SystemTextExt.GetText(SystemText.ParliamentaryBoard), true);

		// 親の初期化
		base.initialize();

		WorldData.PauseAllAnimals(WorldData.PauseMode.Etc);

		if (MemberObjects.Length == 0)
		{
			// Generated rows carry child names JobLabel, NameLabel and MemberDetailsButton, the
			// same names the fill loop below looks up, so the two lists of names must stay in
			// step.
			MemberObjects = makeRows("Member", WorldData.Companys.Leaders.Members, "JobLabel", "NameLabel", "MemberDetailsButton");
		}
		if (MessageObjects.Length == 0)
		{
			MessageObjects = makeRows("Message", WorldData.SaveData.GetBulletinBoardMessage, "TitleLabel", "BodyLabel", "DateLabel", "PolicyLabel");
		}

		// 議員情報
		{
			HumanData leader = WorldData.Companys.Leaders.Leader;
			if (LeaderJobLabel != null)
			{
				LeaderJobLabel.text = leader == null ? null : leader.JobTitleLabel;
			}
			if (LeaderNameLabel != null)
			{
				LeaderNameLabel.text = leader == null ? null: leader.AutoNameLong;
			}
			// Row i shows members[i]; when the list is null or shorter, e.g. 3 members for 5 rows,
			// rows 3 and 4 are deactivated.
			List<HumanData> members = WorldData.Companys.Leaders.Members;
			for (int i = 0; i < MemberObjects.Length; ++i)
			{
				GameObject memberObject = MemberObjects[i];
				if (memberObject != null)
				{
					HumanData member = members == null || members.Count <= i ? null : members[i];
					if (member != null)
					{
						Transform tf;
						UILabel label;

						tf = memberObject.transform.FindChild("JobLabel");
						label = tf == null ? null : tf.GetComponent<UILabel>();
						if (label != null)
						{
							label.text = member.JobTitleLabel;
						}
						tf = memberObject.transform.FindChild("NameLabel");
						label = tf == null ? null : tf.GetComponent<UILabel>();
						if (label != null)
						{
							label.text = member.AutoNameLong;
						}

						UIButton button = memberObject.GetComponentInChildren<UIButton>();
						if (button!=null)
						{
							// The stored index i is what MemberDetailsButtonClick uses to pick
							// members[i].
							IdObject idObj = button.gameObject.AddComponent<IdObject>();
							idObj.Id = i;
						}
					}
					else
					{
						memberObject.SetActive(false);
					}
				}
			}
		}

		// メッセージ情報
		{
			List<ParliamentaryData.BoardMessage> messages = WorldData.SaveData.GetBulletinBoardMessage;
			for (int i = 0; i < MessageObjects.Length; ++i)
			{
				GameObject messageObject = MessageObjects[i];
				if (messageObject != null)
				{
					// Body shows OptionStr and the policy label shows PolicyStr; rows past the
					// message count are hidden as with members.
					ParliamentaryData.BoardMessage message = messages == null || messages.Count <= i ? null : messages[i];
					if (message != null)
					{
						Transform tf;
						UILabel label;

						// タイトル
						tf = messageObject.transform.FindChild("TitleLabel");
						label = tf == null ? null : tf.GetComponent<UILabel>();
						if (label != null)
						{
							label.text = message.TitleStr;
						}

						// 本文
						tf = messageObject.transform.FindChild("BodyLabel");
						label = tf == null ? null : tf.GetComponent<UILabel>();
						if (label != null)
						{
							label.text = message.OptionStr;
						}

						// 日付
						tf = messageObject.transform.FindChild("DateLabel");
						label = tf == null ? null : tf.GetComponent<UILabel>();
						if (label != null)
						{
							label.text = message.DateStr;
						}

						// 法案タイトル
						tf = messageObject.transform.FindChild("PolicyLabel");
						label = tf == null ? null : tf.GetComponent<UILabel>();
						if (label != null)
						{
							label.text = message.PolicyStr;
						}
					}
					else
					{
						messageObject.SetActive(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// 行の雛形が無いとき、項目の数だけ行を作る
	/// </summary>
	private GameObject[] makeRows(string name, System.Collections.ICollection items, params string[] parts)
	{
		// A null collection gives zero rows. Example: name Member with 2 items makes children
		// Member0 and Member1; each part ending in Button becomes a button whose click calls the
		// method named part + Click on this panel, e.g. MemberDetailsButtonClick, and every other
		// part becomes an empty label.
		GameObject[] rows = new GameObject[items == null ? 0 : items.Count];
		for (int i = 0; i < rows.Length; ++i)
		{
			rows[i] = AddChild(transform, name + i);
			foreach (string part in parts)
			{
				if (part.EndsWith("Button")) { AddButton(rows[i].transform, part, part, this, part + "Click"); }
				else { AddLabel(rows[i].transform, part, ""); }
			}
		}
		return rows;
	}

	/// <summary>
	/// BoardEntryButtonクリック
	/// </summary>
	public void Tab1ButtonClick()
	{
		// Both tab handlers only play a sound.
		playSE("se_tab");
	}

	/// <summary>
	/// VoteResultButtonクリック
	/// </summary>
	public void Tab2ButtonClick()
	{
		playSE("se_tab");
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public override void Close()
	{
		WorldData.ResumeAllAnimals(WorldData.PauseMode.Etc);
		base.Close();
	}

	/// <summary>
	/// リーダー詳細ボタンクリック
	/// </summary>
	public void LeaderDetailsButtonClick()
	{
		HumanData leader = WorldData.Companys.Leaders.Leader;
		if (leader != null)
		{
			playSE("se_ok");
			// Does nothing, not even the sound, when no leader is set.
			Root.AddProfilePanel(leader, null);
		}
	}

	/// <summary>
	/// メンバー詳細ボタンクリック
	/// </summary>
	public void MemberDetailsButtonClick()
	{
		List<HumanData> members = WorldData.Companys.Leaders.Members;
		GameObject buttonObject = UIButton.current.gameObject;
		IdObject idObject = buttonObject.GetComponent<IdObject>();
		// The id is range-checked against members.Count, so a button without an IdObject or with
		// an index outside the list does nothing.
		if (idObject != null && 0 <= idObject.Id && idObject.Id < members.Count)
		{
			playSE("se_ok");
			Root.AddProfilePanel(members[idObject.Id], null);
		}
	}

	/// <summary>
	/// Small component that only carries a row index on a member button.
	/// </summary>
	public class IdObject : MonoBehaviour
	{
		public int Id;
	}

}
