/*
 * Row class for one medication dose tied to an anesthetic record by AnestheticRecordNum.
 * Quantities are doubles and times are kept as strings. Four flags mark the dose as oral, inhaled,
 * pump or IV, and pump settings sit alongside. Clone copies it field by field, which for these
 * value and string fields leaves nothing shared.
 */
using System;
using OpenDentBusiness;

namespace TalroLio
{
    [Serializable]
    public class AnesthMedsGiven : TableBase
    {
	    // <summary>Primary key.</summary>
		[CrudColumn(IsPriKey = true)]
	    public long AnestheticMedNum;
	    public long AnestheticRecordNum;
	    public string AnesthMedName;
	    public double PumpMedQty;
	    public double QtyGiven;
	    public double QtyWasted;
	    public string DoseTimeStamp;
	    public double QtyOnHandOld;
	    public long AnesthMedNum;
	    public bool IsOralMed;
	    public bool IsInhalAgent;
	    public bool IsPumpMed;
	    public bool IsIVMed;
	    public string PumpRate;
	    public int PumpSyringeVol;
	    public int DilutionFactor;
	    public long LocationNum;
		public string PumpStartTime;
		public string PumpEndTime;
		public int PumpNum;

        ///<summary>Returns a deep copy of this object.</summary>
        public AnesthMedsGiven Clone()
        {
            return (AnesthMedsGiven)this.MemberwiseClone();
        }
    }
}
