using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://incometaxindiaefiling.gov.in/Form10BB")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://incometaxindiaefiling.gov.in/Form10BB", IsNullable=false)]
public partial class FORM10BB {
    
    private CreationInfo creationInfoField;
    
    private Form_Details form_DetailsField;
    
    private Declaration declarationField;
    
    private Annexture annextureField;
    
    /// <remarks/>
    public CreationInfo CreationInfo {
        get {
            return this.creationInfoField;
        }
        set {
            this.creationInfoField = value;
        }
    }
    
    /// <remarks/>
    public Form_Details Form_Details {
        get {
            return this.form_DetailsField;
        }
        set {
            this.form_DetailsField = value;
        }
    }
    
    /// <remarks/>
    public Declaration Declaration {
        get {
            return this.declarationField;
        }
        set {
            this.declarationField = value;
        }
    }
    
    /// <remarks/>
    public Annexture Annexture {
        get {
            return this.annextureField;
        }
        set {
            this.annextureField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://incometaxindiaefiling.gov.in/Form10BB")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://incometaxindiaefiling.gov.in/Form10BB", IsNullable=false)]
public partial class CreationInfo {
    
    private decimal sWVersionNoField;
    
    private string sWCreatedByField;
    
    private string xMLCreatedByField;
    
    private System.DateTime xMLCreationDateField;
    
    private string intermediaryCityField;
    
    /// <remarks/>
    public decimal SWVersionNo {
        get {
            return this.sWVersionNoField;
        }
        set {
            this.sWVersionNoField = value;
        }
    }
    
    /// <remarks/>
    public string SWCreatedBy {
        get {
            return this.sWCreatedByField;
        }
        set {
            this.sWCreatedByField = value;
        }
    }
    
    /// <remarks/>
    public string XMLCreatedBy {
        get {
            return this.xMLCreatedByField;
        }
        set {
            this.xMLCreatedByField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime XMLCreationDate {
        get {
            return this.xMLCreationDateField;
        }
        set {
            this.xMLCreationDateField = value;
        }
    }
    
    /// <remarks/>
    public string IntermediaryCity {
        get {
            return this.intermediaryCityField;
        }
        set {
            this.intermediaryCityField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://incometaxindiaefiling.gov.in/Form10BB")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://incometaxindiaefiling.gov.in/Form10BB", IsNullable=false)]
public partial class Form_Details {
    
    private string formNameField;
    
    private string descriptionField;
    
    private string assessmentYearField;
    
    private string schemaVerField;
    
    private string formVerField;
    
    /// <remarks/>
    public string FormName {
        get {
            return this.formNameField;
        }
        set {
            this.formNameField = value;
        }
    }
    
    /// <remarks/>
    public string Description {
        get {
            return this.descriptionField;
        }
        set {
            this.descriptionField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
    public string AssessmentYear {
        get {
            return this.assessmentYearField;
        }
        set {
            this.assessmentYearField = value;
        }
    }
    
    /// <remarks/>
    public string SchemaVer {
        get {
            return this.schemaVerField;
        }
        set {
            this.schemaVerField = value;
        }
    }
    
    /// <remarks/>
    public string FormVer {
        get {
            return this.formVerField;
        }
        set {
            this.formVerField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://incometaxindiaefiling.gov.in/Form10BB")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://incometaxindiaefiling.gov.in/Form10BB", IsNullable=false)]
public partial class Declaration {
    
    private Point1 point1Field;
    
    private Point2 point2Field;
    
    private Point3 point3Field;
    
    /// <remarks/>
    public Point1 Point1 {
        get {
            return this.point1Field;
        }
        set {
            this.point1Field = value;
        }
    }
    
    /// <remarks/>
    public Point2 Point2 {
        get {
            return this.point2Field;
        }
        set {
            this.point2Field = value;
        }
    }
    
    /// <remarks/>
    public Point3 Point3 {
        get {
            return this.point3Field;
        }
        set {
            this.point3Field = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://incometaxindiaefiling.gov.in/Form10BB")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://incometaxindiaefiling.gov.in/Form10BB", IsNullable=false)]
public partial class Point1 {
    
    private string iWe1Field;
    
    private System.DateTime acctPreprField;
    
    private string trustNameField;
    
    private string trustPANField;
    
    /// <remarks/>
    public string IWe1 {
        get {
            return this.iWe1Field;
        }
        set {
            this.iWe1Field = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime AcctPrepr {
        get {
            return this.acctPreprField;
        }
        set {
            this.acctPreprField = value;
        }
    }
    
    /// <remarks/>
    public string TrustName {
        get {
            return this.trustNameField;
        }
        set {
            this.trustNameField = value;
        }
    }
    
    /// <remarks/>
    public string TrustPAN {
        get {
            return this.trustPANField;
        }
        set {
            this.trustPANField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://incometaxindiaefiling.gov.in/Form10BB")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://incometaxindiaefiling.gov.in/Form10BB", IsNullable=false)]
public partial class Point2 {
    
    private string iWe1Field;
    
    private string headOfficeLocationField;
    
    private string branchLocationField;
    
    /// <remarks/>
    public string IWe1 {
        get {
            return this.iWe1Field;
        }
        set {
            this.iWe1Field = value;
        }
    }
    
    /// <remarks/>
    public string HeadOfficeLocation {
        get {
            return this.headOfficeLocationField;
        }
        set {
            this.headOfficeLocationField = value;
        }
    }
    
    /// <remarks/>
    public string BranchLocation {
        get {
            return this.branchLocationField;
        }
        set {
            this.branchLocationField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://incometaxindiaefiling.gov.in/Form10BB")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://incometaxindiaefiling.gov.in/Form10BB", IsNullable=false)]
public partial class Point3 {
    
    private string iWe1Field;
    
    private System.DateTime acctPrepField;
    
    private bool acctPrepFieldSpecified;
    
    private string placeofSignField;
    
    private System.DateTime dateofSignField;
    
    private string memberShpNoField;
    
    private string cAAddressField;
    
    private string commentsField;
    
    private string nameField;
    
    private string firmRegNumField;
    
    /// <remarks/>
    public string IWe1 {
        get {
            return this.iWe1Field;
        }
        set {
            this.iWe1Field = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime AcctPrep {
        get {
            return this.acctPrepField;
        }
        set {
            this.acctPrepField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool AcctPrepSpecified {
        get {
            return this.acctPrepFieldSpecified;
        }
        set {
            this.acctPrepFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public string placeofSign {
        get {
            return this.placeofSignField;
        }
        set {
            this.placeofSignField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime dateofSign {
        get {
            return this.dateofSignField;
        }
        set {
            this.dateofSignField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
    public string MemberShpNo {
        get {
            return this.memberShpNoField;
        }
        set {
            this.memberShpNoField = value;
        }
    }
    
    /// <remarks/>
    public string CAAddress {
        get {
            return this.cAAddressField;
        }
        set {
            this.cAAddressField = value;
        }
    }
    
    /// <remarks/>
    public string Comments {
        get {
            return this.commentsField;
        }
        set {
            this.commentsField = value;
        }
    }
    
    /// <remarks/>
    public string Name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }
    
    /// <remarks/>
    public string FirmRegNum {
        get {
            return this.firmRegNumField;
        }
        set {
            this.firmRegNumField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://incometaxindiaefiling.gov.in/Form10BB")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://incometaxindiaefiling.gov.in/Form10BB", IsNullable=false)]
public partial class Annexture {
    
    private partA partAField;
    
    private partB partBField;
    
    private partC partCField;
    
    /// <remarks/>
    public partA partA {
        get {
            return this.partAField;
        }
        set {
            this.partAField = value;
        }
    }
    
    /// <remarks/>
    public partB partB {
        get {
            return this.partBField;
        }
        set {
            this.partBField = value;
        }
    }
    
    /// <remarks/>
    public partC partC {
        get {
            return this.partCField;
        }
        set {
            this.partCField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://incometaxindiaefiling.gov.in/Form10BB")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://incometaxindiaefiling.gov.in/Form10BB", IsNullable=false)]
public partial class partA {
    
    private string trustNameField;
    
    private Address addressField;
    
    private string trustPANField;
    
    private string assYearField;
    
    private string subClauseField;
    
    private Notification[] notificationField;
    
    /// <remarks/>
    public string TrustName {
        get {
            return this.trustNameField;
        }
        set {
            this.trustNameField = value;
        }
    }
    
    /// <remarks/>
    public Address Address {
        get {
            return this.addressField;
        }
        set {
            this.addressField = value;
        }
    }
    
    /// <remarks/>
    public string TrustPAN {
        get {
            return this.trustPANField;
        }
        set {
            this.trustPANField = value;
        }
    }
    
    /// <remarks/>
    public string AssYear {
        get {
            return this.assYearField;
        }
        set {
            this.assYearField = value;
        }
    }
    
    /// <remarks/>
    public string SubClause {
        get {
            return this.subClauseField;
        }
        set {
            this.subClauseField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Notification")]
    public Notification[] Notification {
        get {
            return this.notificationField;
        }
        set {
            this.notificationField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://incometaxindiaefiling.gov.in/Form10BB")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://incometaxindiaefiling.gov.in/Form10BB", IsNullable=false)]
public partial class Address {
    
    private string flatDoorBuildngField;
    
    private string premisesField;
    
    private string streetField;
    
    private string areaField;
    
    private string townField;
    
    private string stateField;
    
    private string pincodeField;
    
    /// <remarks/>
    public string FlatDoorBuildng {
        get {
            return this.flatDoorBuildngField;
        }
        set {
            this.flatDoorBuildngField = value;
        }
    }
    
    /// <remarks/>
    public string Premises {
        get {
            return this.premisesField;
        }
        set {
            this.premisesField = value;
        }
    }
    
    /// <remarks/>
    public string Street {
        get {
            return this.streetField;
        }
        set {
            this.streetField = value;
        }
    }
    
    /// <remarks/>
    public string Area {
        get {
            return this.areaField;
        }
        set {
            this.areaField = value;
        }
    }
    
    /// <remarks/>
    public string Town {
        get {
            return this.townField;
        }
        set {
            this.townField = value;
        }
    }
    
    /// <remarks/>
    public string State {
        get {
            return this.stateField;
        }
        set {
            this.stateField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
    public string Pincode {
        get {
            return this.pincodeField;
        }
        set {
            this.pincodeField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://incometaxindiaefiling.gov.in/Form10BB")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://incometaxindiaefiling.gov.in/Form10BB", IsNullable=false)]
public partial class Notification {

    private string noOfApprvalField;

    private System.DateTime dateOfApprvalField;

    /// <remarks/>
    public string NoOfApprval {
        get {
            return this.noOfApprvalField;
        }
        set {
            this.noOfApprvalField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime DateOfApprval {
        get {
            return this.dateOfApprvalField;
        }
        set {
            this.dateOfApprvalField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://incometaxindiaefiling.gov.in/Form10BB")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://incometaxindiaefiling.gov.in/Form10BB", IsNullable=false)]
public partial class partB {
    
    private string trustNatureField;
    
    private string totalIncomeField;
    
    private string incomePreviousYearField;
    
    private string incomePYNot15percntField;
    
    private string incomePYExceeds15percntField;
    
    private string notExc15PercntField;
    
    private string notExc15PercntDtlField;
    
    private string exceed15PercntField;
    
    private string exceed15PercntDtlField;
    
    private string accumltd1023CField;
    
    private string accumltd1023CDtlField;
    
    /// <remarks/>
    public string TrustNature {
        get {
            return this.trustNatureField;
        }
        set {
            this.trustNatureField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
    public string TotalIncome {
        get {
            return this.totalIncomeField;
        }
        set {
            this.totalIncomeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
    public string IncomePreviousYear {
        get {
            return this.incomePreviousYearField;
        }
        set {
            this.incomePreviousYearField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
    public string IncomePYNot15percnt {
        get {
            return this.incomePYNot15percntField;
        }
        set {
            this.incomePYNot15percntField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
    public string IncomePYExceeds15percnt {
        get {
            return this.incomePYExceeds15percntField;
        }
        set {
            this.incomePYExceeds15percntField = value;
        }
    }
    
    /// <remarks/>
    public string NotExc15Percnt {
        get {
            return this.notExc15PercntField;
        }
        set {
            this.notExc15PercntField = value;
        }
    }
    
    /// <remarks/>
    public string NotExc15PercntDtl {
        get {
            return this.notExc15PercntDtlField;
        }
        set {
            this.notExc15PercntDtlField = value;
        }
    }
    
    /// <remarks/>
    public string Exceed15Percnt {
        get {
            return this.exceed15PercntField;
        }
        set {
            this.exceed15PercntField = value;
        }
    }
    
    /// <remarks/>
    public string Exceed15PercntDtl {
        get {
            return this.exceed15PercntDtlField;
        }
        set {
            this.exceed15PercntDtlField = value;
        }
    }
    
    /// <remarks/>
    public string Accumltd1023C {
        get {
            return this.accumltd1023CField;
        }
        set {
            this.accumltd1023CField = value;
        }
    }
    
    /// <remarks/>
    public string Accumltd1023CDtl {
        get {
            return this.accumltd1023CDtlField;
        }
        set {
            this.accumltd1023CDtlField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://incometaxindiaefiling.gov.in/Form10BB")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://incometaxindiaefiling.gov.in/Form10BB", IsNullable=false)]
public partial class partC {
    
    private string othervoluntryContribnField;
    
    private OthervoluntryContribnDtl[] othervoluntryContribnDtlField;
    
    private string incidentalField;
    
    private string booksForAccntField;
    
    private string amountIncBookField;
    
    private string underSection12AAField;
    
    private string incomePaidOrCreditField;
    
    private string otherVoluntaryField;
    
    private string otherVoluntaryDtlField;
    
    private string anonymousField;
    
    private string anonymousDtlField;
    
    private System.DateTime dateofSignField;
    
    private string placeofSignField;
    
    /// <remarks/>
    public string OthervoluntryContribn {
        get {
            return this.othervoluntryContribnField;
        }
        set {
            this.othervoluntryContribnField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("OthervoluntryContribnDtl")]
    public OthervoluntryContribnDtl[] OthervoluntryContribnDtl {
        get {
            return this.othervoluntryContribnDtlField;
        }
        set {
            this.othervoluntryContribnDtlField = value;
        }
    }
    
    /// <remarks/>
    public string Incidental {
        get {
            return this.incidentalField;
        }
        set {
            this.incidentalField = value;
        }
    }
    
    /// <remarks/>
    public string BooksForAccnt {
        get {
            return this.booksForAccntField;
        }
        set {
            this.booksForAccntField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
    public string AmountIncBook {
        get {
            return this.amountIncBookField;
        }
        set {
            this.amountIncBookField = value;
        }
    }
    
    /// <remarks/>
    public string UnderSection12AA {
        get {
            return this.underSection12AAField;
        }
        set {
            this.underSection12AAField = value;
        }
    }
    
    /// <remarks/>
    public string IncomePaidOrCredit {
        get {
            return this.incomePaidOrCreditField;
        }
        set {
            this.incomePaidOrCreditField = value;
        }
    }

    /// <remarks/>
    public string OtherVoluntary {
        get {
            return this.otherVoluntaryField;
        }
        set {
            this.otherVoluntaryField = value;
        }
    }
    
    /// <remarks/>
    public string OtherVoluntaryDtl {
        get {
            return this.otherVoluntaryDtlField;
        }
        set {
            this.otherVoluntaryDtlField = value;
        }
    }
    
    /// <remarks/>
    public string Anonymous {
        get {
            return this.anonymousField;
        }
        set {
            this.anonymousField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
    public string AnonymousDtl {
        get {
            return this.anonymousDtlField;
        }
        set {
            this.anonymousDtlField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime dateofSign {
        get {
            return this.dateofSignField;
        }
        set {
            this.dateofSignField = value;
        }
    }
    
    /// <remarks/>
    public string placeofSign {
        get {
            return this.placeofSignField;
        }
        set {
            this.placeofSignField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://incometaxindiaefiling.gov.in/Form10BB")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://incometaxindiaefiling.gov.in/Form10BB", IsNullable=false)]
public partial class OthervoluntryContribnDtl {
    
    private string natureInvestmntField;
    
    private string amountInvstdField;
    
    private string periodInvstmntField;
    
    /// <remarks/>
    public string NatureInvestmnt {
        get {
            return this.natureInvestmntField;
        }
        set {
            this.natureInvestmntField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
    public string AmountInvstd {
        get {
            return this.amountInvstdField;
        }
        set {
            this.amountInvstdField = value;
        }
    }
    
    /// <remarks/>
    public string PeriodInvstmnt {
        get {
            return this.periodInvstmntField;
        }
        set {
            this.periodInvstmntField = value;
        }
    }
}
