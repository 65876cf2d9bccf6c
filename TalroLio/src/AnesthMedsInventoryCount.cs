/*
 * Row class with every field of AnesthMedsInventory plus LocationNum. It is keyed by its own
 * ItemNum instead of AnestheticMedNum, and like the inventory it stores QtyOnHand as text.
 */
using System;
using OpenDentBusiness;

namespace TalroLio
{
    [Serializable]
    public class AnesthMedsInventoryCount : TableBase
    {
        //<summary>Primary key.</summary>
        [CrudColumn(IsPriKey = true)]
        public long ItemNum;
        /// <summary>
        /// This field is not the key here, so several rows can name the same medication, for
        /// example with different LocationNum values.
        /// </summary>
        public long AnestheticMedNum;
        public string AnesthMedName;
        public string AnesthHowSupplied;
        public string QtyOnHand;
        public long LocationNum;
        public string DEASchedule;
        public bool IsEmergencyMed;
        public bool IsOralMed;
        public bool IsInhalAgent;
        public bool Hidden;
        public bool IsPumpMed;
        public bool IsIVMed;

        ///<summary>Returns a deep copy of this object.</summary>
        public AnesthMedsInventoryCount Copy()
        {
            return (AnesthMedsInventoryCount)this.MemberwiseClone();
        }
    }
}
