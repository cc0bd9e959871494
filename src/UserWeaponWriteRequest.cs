/*
 * Queues at most one pending upload of User.Weapon to user_weapon_write.php, using each weapon's
 * own JsonValue as a row; unlike SaveSkill, SaveWeapon does not write the local file.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ユーザー武器書き込み (User.Weapon をサーバーへ)
/// </summary>
public class UserWeaponWriteRequest : HttpRequest
{
	private static UserWeaponWriteRequest waiting;

	private UserWeaponWriteRequest()
		: base(WorldData.MakeSkipParam(), null, null)
	{
	}

	public override string File { get { return "user_weapon_write.php"; } }

	public static void SaveWeapon()
	{
		if (waiting == null) {
			waiting = new UserWeaponWriteRequest();
		}
	}

	public override Dictionary<string, string> MakeForm()
	{
		// Cleared before reading the weapons, so later changes get a new request.
		if (waiting == this) {
			waiting = null;
		}
		Dictionary<string, string> form = base.MakeForm();
		List<Dictionary<string, object>> weapons = new List<Dictionary<string, object>>();
		if (User.Weapon != null) {
			foreach (WeaponData weapon in User.Weapon) {
				weapons.Add(weapon.JsonValue);
			}
		}
		form["weapons"] = ToJson(weapons);
		return form;
	}
}
