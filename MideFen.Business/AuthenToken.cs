/*
 * Issues and checks access tokens kept in the user_secret column of AppSecret records. GetToken
 * finds the record for a user key, app key and password and returns its stored secret, or hands
 * off to CreateToken when the record may create one and has none yet. CreateToken hashes a
 * timestamp plus random text into a new secret, saves it and passes it to Configurator.
 * VerifyToken accepts a token when a stored record holds it.
 */
using System;
using System.Linq;
using System.Security.Cryptography;

using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;

namespace MideFen.Business
{
    public class AuthenToken
    {
        /// <summary>
        /// Shared by every method; the parameterless constructor opens its own MyContext, the other
        /// uses the one the caller passes in.
        /// </summary>
        private MyContext _context = null;
        public AuthenToken()
        {
            _context = new MyContext();
        }
        public AuthenToken(MyContext context)
        {
            _context = context;
        }

        public BaseResult<string> CreateToken(String user_key, String app_key, String password)
        {
            BaseResult<string> res = new BaseResult<string>();
            // Salt for the token: the current time as text followed by the Base64 text from
            // CreateRandomWord, so repeated calls for the same user hash different input.
            String tempWord = DateTime.Now.ToString() + CreateRandomWord();

            try
            {
                var appsecretRepo = new Repository<AppSecret>(_context);

                // Only a record flagged isCreate may receive a new secret; SingleOrDefault throws
                // if several records match, and the catch below turns that into res.Message.
                AppSecret existingSecret = appsecretRepo.GetQuery()
                        .Where(t => t.app_id.Equals(app_key) && t.password.Equals(password) && t.isCreate.Equals(true) && t.user_key.Equals(user_key)).SingleOrDefault();

                if (existingSecret != null)
                {         

                    var hash = new HashHelper();
                    res.Result = hash.EncryptTokenUsingMd5(user_key + tempWord, Configurator.SecurityKey);

                    existingSecret.user_secret = res.Result;

                    appsecretRepo.SaveChanges();
                    Configurator.OverwriteClaimdiSecurityKey(res.Result);
                }
                else
                {
                    res.Message = "Nothing data";
                }

            }
            catch (Exception e)
            {
                // Failures leave Result null and set only the message, not StatusCode.
                res.Message = e.Message;
            }

            return res;
        }

        public BaseResult<string> GetToken(String user_key, String app_key, String password)
        {
            BaseResult<string> res = new BaseResult<string>();

            try
            {
                var appsecretRepo = new Repository<AppSecret>(_context);

                AppSecret existingSecret = appsecretRepo.GetQuery()
                        .Where(t => t.app_id.Equals(app_key) && t.password.Equals(password) && t.user_key.Equals(user_key)).SingleOrDefault();

                if (existingSecret != null)
                {
                    
                    // Records flagged isCreate get a secret created on first request; later
                    // requests reuse the stored one.
                    if (existingSecret.isCreate)
                    {
                        
                      
                        if (existingSecret.user_secret == null)
                        {                            
                            
                            // CreateToken runs its own query with the extra isCreate filter and
                            // replaces res entirely.
                            res = CreateToken(user_key, app_key, password);
                        }
                        else {                            
                            res.Result = existingSecret.user_secret;
                        }
                       
                    }
                    else
                    {
                        // Without isCreate the stored secret is returned as is, which may be null.
                        res.Result = existingSecret.user_secret;
                    }
                    
                }
                else
                {
                    res.StatusCode = "401";
                    res.Message = "ไม่สามารถอนุญาติให้ใช้งานในระบบ กรุณารับรองสิทธิ์ก่อนการใช้งาน";
                }
            }
            catch (Exception e)
            {
                res.Message = e.Message;
            }

            return res;
        }

        private static string CreateRandomWord()
        {
            // 32 random bytes encode to 44 Base64 characters, the last being '=' padding.
            byte[] bytes = new byte[32];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            return Convert.ToBase64String(bytes);
        }

        public bool VerifyToken(String token)
        {
            var appsecretRepo = new Repository<AppSecret>(_context);

            bool isVerify = false;

            // Any value stored as user_secret passes; more than one matching record makes
            // SingleOrDefault throw, and nothing here catches it.
            AppSecret existingSecret = appsecretRepo.GetQuery().Where(t => t.user_secret.Equals(token)).
                SingleOrDefault();

            if (existingSecret != null)
            {
                isVerify = true;
            }

            return isVerify;
        }
    }
}
