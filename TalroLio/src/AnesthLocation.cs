/*
 * Row class for a location record. It holds name, phone, fax, email, postal address, contact,
 * website and notes as strings, plus a Hidden flag. Copy clones it field by field, and since these
 * fields are values or strings, the copy shares no mutable state.
 */
using System;
using OpenDentBusiness;

namespace TalroLio
{
    [Serializable]
    public class AnesthLocation : TableBase
    {
        //<summary>Primary key.</summary>
        [CrudColumn(IsPriKey = true)]
        public long LocationNum;
        public string LocationName;
        public string Phone;
        public string PhoneExt;
        public string Fax;
        public string Email;
        public string Addr1;
        public string Addr2;
        public string City;
        public string State;
        public string Zip;
        public string Contact;
        public string WebSite;
        public string Notes;
        public bool Hidden;

        ///<summary>Returns a deep copy of this object.</summary>
        public AnesthLocation Copy()
        {
            return (AnesthLocation)this.MemberwiseClone();
        }        
    }
}
