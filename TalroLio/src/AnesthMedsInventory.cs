/*
 * Row class for one medication in the inventory, keyed by AnestheticMedNum, with name, supply
 * form, DEA schedule and route and emergency flags. QtyOnHand is a string, so any arithmetic on it
 * needs a parse first.
 */
using System;
using OpenDentBusiness;

namespace TalroLio
{
    [Serializable]
    public class AnesthMedsInventory : TableBase
    {
        //<summary>Primary key.</summary>
        [CrudColumn(IsPriKey = true)]
        public long AnestheticMedNum;
        public string AnesthMedName;
        public string AnesthHowSupplied;
        public string QtyOnHand;
        public string DEASchedule;
        public bool IsEmergencyMed;
        public bool IsOralMed;
        public bool IsInhalAgent;
        public bool Hidden;
        public bool IsPumpMed;
        public bool IsIVMed; 

        ///<summary>Returns a deep copy of this object.</summary>
        public AnesthMedsInventory Copy()
        {
            return (AnesthMedsInventory)this.MemberwiseClone();
        }
    }
}
