using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterMessage
{
    public ConvertMessage.MsgCharacter Character { get; set; }
    public ConvertMessage.MsgHour Hour { get; set; }
    public string Key { get; set; }
    public ConvertMessage.MsgPerson Listener { get; set; }
    public string Message { get; set; }
    public ConvertMessage.MsgSeason Season { get; set; }
    public ConvertMessage.MsgPerson Speaker { get; set; }
    public ConvertMessage.MsgWeather Weather { get; set; }
    public ConvertMessage.MsgCharacter YouCharacter { get; set; }
    public MasterMessage(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
