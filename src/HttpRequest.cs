using System;
using System.Collections.Generic;
using UnityEngine;

public partial class HttpRequest
{
    public HttpRequest() { }
    public static Dictionary<string, string> addUniqArg(Dictionary<string, string> a0) { throw new System.NotImplementedException(); }
    public static string AssetBundleUrl { get; set; }
    public HttpRequest.ReqCondition Condition { get; set; }
    public Dictionary<string, object> Response { get; set; }
    public virtual string File { get; set; }
    protected virtual void success() { throw new System.NotImplementedException(); }
    protected virtual void error() { throw new System.NotImplementedException(); }
    public HttpRequest(Dictionary<string, string> a0, HttpRequest.SuccessDelegate a1, HttpRequest.ErrorDelegate a2) { throw new System.NotImplementedException(); }
    public delegate void SuccessDelegate(HttpRequest a0);
    public delegate void ErrorDelegate(HttpRequest a0);
    public enum ReqCondition
    {
        Wait,
        Done,
        Error,
    }
}
