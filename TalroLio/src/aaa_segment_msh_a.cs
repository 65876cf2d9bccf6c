/*
 * Row class for a table of MSH segment fields, one set per HL7 message. MessageID is marked as the
 * key and ties the row to its message.
 */
using System;
using OpenDentBusiness;

namespace TalroLio
{
    [Serializable]
    public class aaa_segment_msh_a : TableBase
    {
        ///<summary>Primary key.</summary>
        [CrudColumn(IsPriKey = true)]
        public string MessageID;
        public string VendorVersion;
        public string MSH_F3_C1;
        public string MSH_F3_C2;
        public string MSH_F4_C1;
        public string MSH_F7_C1;
        public string MSH_F10_C1;
    }
}
