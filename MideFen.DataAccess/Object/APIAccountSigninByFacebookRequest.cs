/*
 * Facebook sign-in request that inherits every field of APIAccountSignupRequest and adds a
 * required facebook_id, so its JSON carries both sets of keys.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    [DataContract]
    public class APIAccountSigninByFacebookRequest : APIAccountSignupRequest
    {
        private string facebookId;

        [Required]
        [DataMember(Name = "facebook_id")]
        public string FacebookId
        {
            get { return facebookId; }
            set { facebookId = value; }
        }
    }
}
