/*
 * Row class holding raw EKG, SpO2 and EtCO2 waveforms for one message, each as a string with its
 * own sample rate and correction factor. Service1.ParseEKGWaveformData loads these rows and splits
 * EKGWaveform on '^' into AnesthEKGWaveformPoints rows.
 */
using System;
using OpenDentBusiness;

namespace TalroLio
{
    [Serializable]
    public class AnesthWaveformData : TableBase
    {
        // <summary>Primary key.</summary>
        [CrudColumn(IsPriKey = true)]
        public long WaveformDataNum;
        public long AnestheticRecordNum;
		public long PatNum;
		public string EKGWaveform;
		public int EKG_SampleRate;
		public double EKG_Res_Correction_Factor;
		public string SpO2Waveform;
		public int SpO2_SampleRate;
		public double SpO2_Res_Correction_Factor;
		public string EtCO2Waveform;
		public int EtCO2_SampleRate;
		public double EtCO2_Res_Correction_Factor;
		public string VSMName;
		public string VSTimeStamp;
		public string MessageID;
		public bool Processed;

        ///<summary>Returns a deep copy of this object.</summary>
        public AnesthWaveformData Copy()
        {
            return (AnesthWaveformData)this.MemberwiseClone();
        }
    }
}
