/*
 * Row class for a VSM entry tied to an anesthetic record. It holds its name, its Subnet, IPAddress
 * and Port as strings, a location, and whether and by whom it is in use.
 */
using System;
using OpenDentBusiness;

namespace TalroLio
{
    [Serializable]
    public class AnesthVSMData : TableBase
    {
        // <summary>Primary key.</summary>
        [CrudColumn(IsPriKey = true)]
        public long VSMNum;
		public long AnestheticRecordNum;
		public string VSMName;
		public string Subnet;
		public string IPAddress;
		public string Port;
		public string Location;
		public bool InUse;
		public string InUseBy;

        ///<summary>Returns a deep copy of this object.</summary>
        public AnesthVSMData Clone()
        {
            return (AnesthVSMData)this.MemberwiseClone();
        }
    }
}
