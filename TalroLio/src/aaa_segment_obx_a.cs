/*
 * Row class for a table of OBX segment fields, including the result data as a string. MessageID is
 * marked as the key and ties the row to its HL7 message.
 */
using System;
using OpenDentBusiness;

namespace TalroLio
{
     [Serializable]
    public class aaa_segment_obx_a: TableBase
    {
            ///<summary>Primary key.</summary>
            [CrudColumn(IsPriKey = true)]
            public string MessageID;
            public string OBX_F3_C1;
            public string OBX_F3_C2;
            public string OBX_F4_C1;
            public string OBX_RESULTDATA;
            public string OBX_F14_C1;
        }  
}
