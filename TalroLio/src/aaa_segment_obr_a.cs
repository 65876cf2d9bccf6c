/*
 * Row class for a table of OBR segment fields. MessageID is marked as the key and ties the row to
 * its HL7 message.
 */
using System;
using OpenDentBusiness;

namespace TalroLio
{
     [Serializable]
    public class aaa_segment_obr_a:TableBase
    {
            ///<summary>Primary key.</summary>
            [CrudColumn(IsPriKey = true)]
            public string MessageID;
            public string OBR_F7_C1;
            public string OBR_F8_C1;
        } 
    }
