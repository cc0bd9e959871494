using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CompanySchool
{
    public bool IsChanged { get; set; }
    public void Kill(HumanData a0) { throw new System.NotImplementedException(); }
    public static CompanySchool Load5792() { throw new System.NotImplementedException(); }
    public void Save5792() { throw new System.NotImplementedException(); }
    public void Admission(object a0) { throw new System.NotImplementedException(); }
    public List<HumanData> AllStudents { get; set; }
    public void GetExpSchool(HumanData a0) { throw new System.NotImplementedException(); }
    public HumanData GetTodayTeacher { get; set; }
    public List<HumanData> Graduation(object a0) { throw new System.NotImplementedException(); }
    public List<HumanData> Kindergarten() { throw new System.NotImplementedException(); }
    public List<HumanData> Student3rd { get; set; }
}
