/*
 * Issues short one-time codes tied to a task and tracks whether they were used. A code is six
 * random lowercase letters, redrawn up to three times while it clashes with an active code (unused
 * and not yet expired), and it expires ten minutes after creation. Issuing a code first expires
 * every unused code for the same task, so only the newest one stays valid. Lookups return only
 * active codes, and marking a code used removes it from lookups and duplicate checks alike.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace MideFen.Business
{
    public class TaskTokenForConsumerLogic
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(
          typeof(TaskTokenForConsumerLogic));
        /// <summary>
        /// Static, so all instances draw from one cryptographic generator.
        /// </summary>
        private static readonly RandomNumberGenerator random = RandomNumberGenerator.Create();
        MyContext _context = null;

        /// <summary>
        /// Code length in characters and code lifetime in minutes.
        /// </summary>
        private int SIZE_TOKEN_CODE = 6;
        private int EXPIRE_TOKEN_MINUTE = 10;


        public TaskTokenForConsumerLogic()
        {
            _context = new MyContext();
        }

        public TaskTokenForConsumerLogic(MyContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Only active codes count, so a code that is used or expired may be issued again.
        /// </summary>
        public bool IsDuplicateTokenCode(string tokenCode)
        {
            Repository<TaskTokenForConsumer> taskTokenRepository = new Repository<TaskTokenForConsumer>(_context);

            DateTime datetimeNow = DateTime.Now;
            return taskTokenRepository.GetQuery().Where(t => t.TokenCode == tokenCode && t.IsUsed == null && t.ExpireDate >= datetimeNow).Count() > 0;
        }

        /// <summary>
        /// Returns StatusCode 403 when the account is unknown or no free code was found, 500 on any
        /// exception, and otherwise the saved token's ids and code.
        /// </summary>
        public BaseResult<APITaskToken> AddTaskTokenForConsumerByTaskId(string taskId, string accId)
        {
            BaseResult<APITaskToken> result = new BaseResult<APITaskToken>();

            Master.AccountProfileLogic accountLogic = new Master.AccountProfileLogic();

            try
            {

                var accountProfile = accountLogic.getAccountProfileById(accId);

                if (accountProfile == null)
                {
                    result.StatusCode = "403";
                    result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                    return result;
                }

                TaskTokenForConsumer taskToken = new TaskTokenForConsumer();
                taskToken.TaskId = taskId;

                string tokenCode = "";
                // At most three draws; if all three clash, tokenCode ends empty and the check
                // below returns 403.
                for (int i = 0; i < 3; i++)
                {
                    tokenCode = RandomString(SIZE_TOKEN_CODE);
                    if (IsDuplicateTokenCode(tokenCode))
                    {
                        tokenCode = "";
                    }
                    else
                    {
                        break;
                    }
                }

                if (string.IsNullOrEmpty(tokenCode))
                {
                    result.StatusCode = "403";
                    result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                    return result;
                }

                // CreateBy holds the account's first and last name joined by a space.
                string createBy = accountProfile.first_name + " " + accountProfile.last_name;

                taskToken.TokenCode = tokenCode;
                taskToken.CreateDate = DateTime.Now;
                taskToken.ExpireDate = DateTime.Now.AddMinutes(EXPIRE_TOKEN_MINUTE);
                taskToken.CreateBy = createBy;

                Repository<TaskTokenForConsumer> taskTokenRepository = new Repository<TaskTokenForConsumer>(_context);


                // Old codes are expired and saved before the new token is added, so the new token
                // is not caught by that update.
                ClearTaskTokenByTaskId(taskId);
                taskTokenRepository.Add(taskToken);
                taskTokenRepository.SaveChanges();
                APITaskToken apiTaskToken = new APITaskToken();
                apiTaskToken.TaskId = taskToken.TaskId;
                apiTaskToken.TaskTokenId = taskToken.TaskTokenId.ToString();
                apiTaskToken.TokenCode = taskToken.TokenCode;
                result.Result = apiTaskToken;
            }
            catch (Exception ex)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
            }
            return result;
        }

        public TaskTokenForConsumer GetTaskTokenForConsumerByTokenCode(string tokenCode)
        {
            Repository<TaskTokenForConsumer> taskTokenRepository = new Repository<TaskTokenForConsumer>(_context);
            DateTime datetimeNow = DateTime.Now;

            // Returns null when no active token has this code.
            return taskTokenRepository.GetQuery().Where(t => t.TokenCode == tokenCode && t.IsUsed == null && t.ExpireDate >= datetimeNow).FirstOrDefault();
        }

        public void UpdateTaskTokenIsUsedByTaskTokenId(Guid taskTokenId)
        {
            Repository<TaskTokenForConsumer> taskTokenRepository = new Repository<TaskTokenForConsumer>(_context);
            var taskToken = taskTokenRepository.GetQuery().Where(t => t.TaskTokenId == taskTokenId).SingleOrDefault();

            // The id must name an existing token, since the fetched row is updated directly.
            taskToken.IsUsed = true;
            taskTokenRepository.SaveChanges();
        }

        public void ClearTaskTokenByTaskId(string taskId)
        {
            // Any failure while expiring is swallowed, so the caller goes on to issue the new
            // code.
            try
            {
                Repository<TaskTokenForConsumer> taskTokenRepository = new Repository<TaskTokenForConsumer>(_context);
                var taskTokens = taskTokenRepository.GetQuery().Where(t => t.TaskId == taskId && t.IsUsed == null).ToList();
                if (taskTokens != null)
                {
                    foreach (var taskToken in taskTokens)
                    {
                        // Setting ExpireDate back to CreateDate puts it in the past, so the
                        // ExpireDate >= now filters skip these rows, which stay stored.
                        taskToken.ExpireDate = taskToken.CreateDate;
                    }
                    taskTokenRepository.SaveChanges();
                }
            }
            catch (Exception)
            {

            }
        }
        private string RandomString(int size)
        {
            StringBuilder builder = new StringBuilder();
            char ch;
            byte[] buffer = new byte[4];
            for (int i = 0; i < size; i++)
            {
                random.GetBytes(buffer);
                // Dividing by 2^32 maps the four random bytes to a value in [0, 1).
                double value = BitConverter.ToUInt32(buffer, 0) / ((double)uint.MaxValue + 1);
                // 26 * value + 65, rounded down, lies between 65 and 90, the codes of 'A' to 'Z';
                // value 0.5 gives 78, which is 'N'.
                ch = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * value + 65)));
                builder.Append(ch);
            }

            // Lowering the case limits codes to 'a' through 'z'.
            return builder.ToString().ToLower();
        }
    }
}
