using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UserSkillWriteRequest : HttpRequest
{
    public static void SaveSkill() { throw new System.NotImplementedException(); }
}
