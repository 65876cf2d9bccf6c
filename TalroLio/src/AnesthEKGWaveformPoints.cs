/*
 * Row class for the anesth_ekgwaveformpoints table, holding one EKG sample per row.
 * Service1.ParseEKGWaveformData writes these rows and copies the sample rate, correction factor,
 * timestamp and MessageID from the AnesthWaveformData row the sample came from.
 */
using System;
using OpenDentBusiness;

namespace TalroLio
{
    [Serializable]
    public class AnesthEKGWaveformPoints : TableBase
    {
        //<summary>Primary key.</summary>
        [CrudColumn(IsPriKey = true)]
        public long EKGPointNum;
        /// <summary>
        /// Filled by Service1.GetAnestheticRecordNum from the message's PID row. It is 0 when no
        /// PID row matches.
        /// </summary>
        public long AnestheticRecordNum;
        /// <summary>
        /// One integer sample from the '^'-separated EKGWaveform string. An empty entry between
        /// separators is stored as 0.
        /// </summary>
        public int EKGPoint;
        public int EKG_SampleRate;
        public double EKG_Res_Correction_Factor;
        public string VSTimeStamp;
        public string VSMName;
        public string MessageID;

        ///<summary>Returns a deep copy of this object.</summary>
        public AnesthEKGWaveformPoints Copy()
        {
            return (AnesthEKGWaveformPoints)this.MemberwiseClone();
        }        
    }
}
