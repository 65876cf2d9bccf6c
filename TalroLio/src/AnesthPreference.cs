/*
 * Plain settings holder, not a TableBase row, not marked Serializable, and with no key attribute
 * or copy method. It groups time-format flags, auto-save and refresh settings, menu options, and
 * caption strings such as labelSurgeon and labelEscortCell.
 */
namespace TalroLio
{
    public class AnesthPreference
    {
	    public long PrefNum;
	    public bool TimeStandard;
	    public bool TimeMilitary;
	    public string VersionNum;
	    public int AutoSaveMins;
	    public bool FixToothGrphc;
	    public bool FixPhoneOnRx;
	    public bool SplitNotes;
	    public bool ElimDupNotes;
	    public bool ProcNoteLock;
	    public bool DynChartRefresh;
	    public int ChartRefInterval;
	    public bool DynApptBookRefresh;
	    public bool AddBackupMenuItem;
	    public bool AddEnhancedMenuItems;
	    public bool ToggleAllPrefs;
	    public string labelAnesthetist;
	    public string labelSurgeon;
	    public string labelAsst;
	    public string labelAsst2;
	    public string labelCirc;
	    public string labelEscort;
	    public string labelEscortCell;
	    public bool ShowQuickButtons;
    }
}
