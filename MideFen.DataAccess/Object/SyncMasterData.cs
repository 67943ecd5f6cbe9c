/*
 * Request and response shapes for the master-data sync call: the request carries criteria, com_id,
 * device type and version, and the other classes hold service type, title name, MQTT server and
 * popup data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// Common.SyncMasterData API Request object
    /// </summary>
    [DataContract]
    public class SyncMasterDataRequest
    {
        [DataMember(Name = "criteria")]
        public string Criteria { get; set; }
      /// <summary>
      /// comid maps to the key com_id; like the other request fields it is an optional string with
      /// no validation here.
      /// </summary>
      [DataMember(Name = "com_id")]
      public string comid { get; set; }
       [DataMember(Name = "device_type")]
        public string DeviceType { get; set; }
        [DataMember(Name = "version")]
        public string Version { get; set; }
    }

    /// <summary>
    /// Common.SyncMasterData API response object
    /// </summary>
    [DataContract]
    public class SyncServiceTypeDataResponse
    {
        [DataMember(Name = "service_types")]
        public List<SyncServiceType> ServiceTypes { get; set; }
    }

    /// <summary>
    /// The Name given to DataContract renames the type's contract, for example its root element in
    /// XML, not its members; the keys id, name, sort and is_active come from each DataMember.
    /// </summary>
    [DataContract(Name="title_name")]
    public class SyncTitleName
    {
        [DataMember(Name="id")]
        public string TitleCode { get; set; }
        [DataMember(Name="name")]
        public string TitleName { get; set; }
        /// <summary>
        /// Sort is an int read as sent; nothing here orders the titles by it.
        /// </summary>
        [DataMember(Name="sort")]
        public int Sort { get; set; }
        [DataMember(Name="is_active")]
        public bool isActive { get; set; }
    }

    [DataContract]
    public class SyncMQTTServer
    {
        [DataMember(Name="domain")]
        public string Domain { get; set; }
        [DataMember(Name="username")]
        public string Username { get; set; }
        [DataMember(Name="password")]
        public string Password { get; set; }
        /// <summary>
        /// Port is a string and is not converted to a number here.
        /// </summary>
        [DataMember(Name="port")]
        public string Port { get; set; }
    }

    [DataContract]
    public class SyncPopupRecommend
    {
        /// <summary>
        /// IsDisplay is false when the key is absent.
        /// </summary>
        [DataMember(Name="is_display")]
        public bool IsDisplay { get; set; }
        [DataMember(Name="url_image_display")]
        public string UrlImageDisplay { get; set; }
    }
}
