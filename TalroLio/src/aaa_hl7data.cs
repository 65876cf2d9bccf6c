using System;
using OpenDentBusiness;

namespace TalroLio
{
    /// <summary>
    /// One stored HL7 message; Processed is set once it has been parsed into the segment tables.
    /// </summary>
    [Serializable]
    public class aaa_hl7data : TableBase
    {
        ///<summary>Primary key.</summary>
        [CrudColumn(IsPriKey = true)]
        public string MessageID;
        public string HL7Message;
        public bool Processed;
    }
}
