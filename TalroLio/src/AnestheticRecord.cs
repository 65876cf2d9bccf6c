/*
 * Row class for one anesthetic record of a patient: a date kept as a string, a provider, a
 * location, and the IsConsciousSed, IsIVSed and IsGA flags.
 */
using System;
using OpenDentBusiness;

namespace TalroLio
{
    [Serializable]
    public class AnestheticRecord:TableBase
    {
        ///<summary>Primary key.</summary>
        [CrudColumn(IsPriKey = true)]
        public long AnestheticRecordNum;
        public long PatNum;
        public string AnestheticDate;
        public long ProvNum; // The anesthesiologist
        public bool IsConsciousSed;
        public bool IsIVSed;
        public bool IsGA;
        public long LocationNum;

        ///<summary>Returns a deep copy of this object.</summary>
        public AnestheticRecord Copy()
        {
            return (AnestheticRecord)this.MemberwiseClone();
        }        
    }
}
