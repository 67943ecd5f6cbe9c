/*
 * Models the policy detail payload as a tree of data-contract classes rooted at
 * MTIAPIPolicyDetail, which holds the creator, status, car, location, signature link and
 * insurance, while the car branches further into an owner, master items and three lists of picture
 * items. The classes hold no logic: a data-contract serializer fills or reads the properties,
 * matching each wire key by its DataMember name, so C# names such as UpdateDate stand for keys
 * such as lastedUpdate. Members a payload leaves out keep their defaults, which are null for
 * strings, lists and nested objects, 0 for numbers and false for flags.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    #region "APIObject: LORRIRIA.Get Policy Detail"
    
    /// <summary>
    /// LORRIRIA.Policy.PolicyDetail object
    /// </summary>
    [DataContract]
    public class MTIAPIPolicyDetail : LORRIRIABasePolicy
    {
        /// <summary>
        /// Dates and times in this tree are kept as raw strings, so no format is checked or parsed
        /// during deserialization and whatever text arrives is passed through unchanged.
        /// </summary>
        [DataMember(Name = "created")]
        public string CreateDate { get; set; }
        [DataMember(Name = "creator")]
        public LORRIRIACreator Creator { get; set; }
        /// <summary>
        /// The serializer matches the key by this Name, spelled lastedUpdate, so changing the Name
        /// changes which key fills the property even though the C# name stays the same.
        /// </summary>
        [DataMember(Name = "lastedUpdate")]
        public string UpdateDate { get; set; }
        [DataMember(Name = "status")]
        public LORRIRIAStatus Status { get; set; }
        [DataMember(Name = "appointAddress")]
        public string AppointAddress { get; set; }
        [DataMember(Name = "appointDateTime")]
        public string AppointDateTime { get; set; }
        [DataMember(Name = "car")]
        public LORRIRIACar Car { get; set; }
        [DataMember(Name = "location")]
        public LORRIRIALocation Location { get; set; }
        /// <summary>
        /// Mileage is text here, not a number, so any value the payload sends, including an empty
        /// string, is accepted as it is.
        /// </summary>
        [DataMember(Name = "mile")]
        public string Mile { get; set; }
        [DataMember(Name = "reference1")]
        public string Reference1 { get; set; }
        [DataMember(Name = "reference2")]
        public string Reference2 { get; set; }
        /// <summary>
        /// This resolves to the namespace-level LORRIRIAPictureLink with only a source, not the
        /// nested one that also carries a thumb.
        /// </summary>
        [DataMember(Name = "signatureLinks")]
        public LORRIRIAPictureLink SignatureLink { get; set; }
        [DataMember(Name = "type")]
        public string Type { get; set; }
        /// <summary>
        /// Only id and name are carried here; the richer LORRIRIAInsurance shape is used under the
        /// creator instead.
        /// </summary>
        [DataMember(Name = "insurance")]
        public LORRIRIABaseInsurance Insurance { get; set; }
    }

    [DataContract]
    public class LORRIRIACreator
    {
        [DataMember(Name = "firstName")]
        public string FirstName { get; set; }
        /// <summary>
        /// The creator's id is read into an int named AccId; a payload number outside the int
        /// range, above 2147483647 for example, cannot be stored here and makes deserialization
        /// fail.
        /// </summary>
        [DataMember(Name="id")]
        public int AccId { get; set; }
        [DataMember(Name="lastName")]
        public string LastName { get; set; }
        /// <summary>
        /// A missing insurances key leaves this list null rather than empty, so code walking it has
        /// to check for null first.
        /// </summary>
        [DataMember(Name="insurances")]
        public List<LORRIRIAInsurance> Insurances { get; set; }
        [DataMember(Name = "roleId")]
        public int RoleId { get; set; }
        
    }

    [DataContract]
    public class LORRIRIABaseInsurance
    {
        [DataMember(Name="id")]
        public string Id { get; set; }
        [DataMember(Name="name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// Extends LORRIRIABaseInsurance, so the id and name keys are read into the inherited
    /// properties and only isActive and phone are added here.
    /// </summary>
    [DataContract]
    public class LORRIRIAInsurance : LORRIRIABaseInsurance
    {
        [DataMember(Name="isActive")]
        public bool IsActive { get; set; }
        [DataMember(Name="phone")]
        public string Phone { get; set; }
    }

    [DataContract]
    public class LORRIRIAStatus
    {
        [DataMember(Name="id")]
        public string Id { get; set; }
        [DataMember(Name="name")]
        public string Name { get; set; }
        [DataMember(Name="note")]
        public string Note { get; set; }
        /// <summary>
        /// Read is false when the payload omits it, which cannot be told apart from an explicit
        /// false.
        /// </summary>
        [DataMember(Name="read")]
        public bool Read { get; set; }
    }

    [DataContract]
    public class LORRIRIACar
    {
        /// <summary>
        /// Ids in the car and in picture items are long, while master items, statuses and
        /// insurances use string ids, so the same wire key id takes a different type depending on
        /// the class.
        /// </summary>
        [DataMember(Name = "id")]
        public long Id { get; set; }
        [DataMember(Name="bookLinks")]
        public LORRIRIAPictureLink BookLink { get; set; }
        [DataMember(Name="accessories")]
        public List<LORRIRIAPictureItem> Accessories { get; set; }
        [DataMember(Name="brand")]
        public LORRIRIAMasterItem Brand { get; set; }
        [DataMember(Name="damages")]
        public List<LORRIRIAPictureItem> Damages { get; set; }
        [DataMember(Name="licenseNo")]
        public string LicenseNo { get; set; }
        [DataMember(Name = "licenseNoIsCorrect")]
        public bool LicenseNoIsCorrect { get; set; }
        [DataMember(Name = "model")]
        public LORRIRIAMasterItem Model { get; set; }
        /// <summary>
        /// The three counts are read as sent and are not derived from the lists; nothing here keeps
        /// NumberOfAccessories equal to Accessories.Count, and the same holds for damages and
        /// parts.
        /// </summary>
        [DataMember(Name = "numberOfAccessories")]
        public int NumberOfAccessories { get; set; }
        [DataMember(Name = "numberOfDamages")]
        public int NumberOfDamages { get; set; }
        [DataMember(Name = "numberOfParts")]
        public int NumberOfParts { get; set; }
        [DataMember(Name = "owner")]
        public LORRIRIACarOwner Owner { get; set; }
        [DataMember(Name = "parts")]
        public List<LORRIRIAPictureItem> Parts { get; set; }
        [DataMember(Name = "province")]
        public LORRIRIAMasterItem Province { get; set; }
        /// <summary>
        /// Maps the wire key type to CarType, a master item, whereas the same key on
        /// MTIAPIPolicyDetail fills Type as a plain string.
        /// </summary>
        [DataMember(Name = "type")]
        public LORRIRIAMasterItem CarType { get; set; }
        [DataMember(Name = "desc")]
        public string Description { get; set; }
    }

    [DataContract]
    public class LORRIRIALocation
    {
        /// <summary>
        /// When location is present but a coordinate is missing, the value stays 0, which is itself
        /// a valid coordinate and cannot be told from an absent one.
        /// </summary>
        [DataMember(Name = "latitude")]
        public double Latitude { get; set; }
        [DataMember(Name = "longitude")]
        public double Longitude { get; set; }
    }

    [DataContract]
    public class LORRIRIAPictureLink
    {
        [DataMember(Name = "source")]
        public string Source { get; set; }
    }

    /// <summary>
    /// Shared id-and-name pair reused for brand, model, province and car type; the id stays a
    /// string, so codes are carried without numeric conversion.
    /// </summary>
    [DataContract]
    public class LORRIRIAMasterItem
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }
        [DataMember(Name = "name")]
        public string Name { get; set; }
    }

    [DataContract]
    public class LORRIRIAPictureItem
    {
        /// <summary>
        /// Same created and lastedUpdate string pair as the policy root, carried per picture.
        /// </summary>
        [DataMember(Name="created")]
        public string CreateDate { get; set; }
        [DataMember(Name="id")]
        public long Id { get; set; }
        [DataMember(Name="lastedUpdate")]
        public string UpdateDate { get; set; }
        [DataMember(Name="status")]
        public LORRIRIAPictureStatus Status { get; set; }
        /// <summary>
        /// Binds to the nested LORRIRIAPictureLink below, which hides the outer class of the same
        /// name inside this type and adds a thumb.
        /// </summary>
        [DataMember(Name="links")]
        public LORRIRIAPictureLink PictureLink { get; set; }
        [DataMember(Name="location")]
        public LORRIRIALocation Location { get; set; }
        [DataMember(Name="desc")]
        public string Description { get; set; }
        /// <summary>
        /// Revision and Sequence are read as plain ints; nothing here sorts the picture lists by
        /// seq, so list order is the order the payload gives.
        /// </summary>
        [DataMember(Name="revision")]
        public int Revision { get; set; }
        [DataMember(Name="seq")]
        public int Sequence { get; set; }

        /// <summary>
        /// Nested, so it can be named by its short name inside LORRIRIAPictureItem; from other code
        /// it must be written LORRIRIAPictureItem.LORRIRIAPictureStatus.
        /// </summary>
        [DataContract]
        public class LORRIRIAPictureStatus
        {
            [DataMember(Name="id")]
            public string Id { get; set; }
            [DataMember(Name="name")]
            public string Name { get; set; }
        }

        /// <summary>
        /// From outside this class the nested type must be written
        /// LORRIRIAPictureItem.LORRIRIAPictureLink, because the bare name there refers to the
        /// namespace-level class.
        /// </summary>
        [DataContract]
        public class LORRIRIAPictureLink
        {
            [DataMember(Name="source")]
            public string Source { get; set; }
            [DataMember(Name="thumb")]
            public string Thumb { get; set; }
        }
    }

    /// <summary>
    /// Owner contact data as three strings; mobile is stored as text, so leading zeros and any
    /// formatting survive.
    /// </summary>
    [DataContract]
    public class LORRIRIACarOwner
    {
        [DataMember(Name="firstName")]
        public string FirstName { get; set; }
        [DataMember(Name="lastName")]
        public string LastName { get; set; }
        [DataMember(Name="mobile")]
        public string Mobile { get; set; }
    }

    #endregion
}
