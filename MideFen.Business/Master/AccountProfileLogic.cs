/*
 * Business logic for user accounts, backed by one Entity Framework context held per instance. It
 * covers lookups, sign-in, sign-up, password changes and resets, profile updates, device token
 * registration, and surveyor searches through stored procedures. Passwords are stored only in the
 * form encryptString produces, so every login and password check re-encrypts the input and
 * compares it with the stored value. Most API-facing methods return a BaseResult and treat
 * StatusCode "200" as the state in which nothing has failed yet. They catch exceptions into status
 * "500" rather than throwing, and the list methods log the error and return an empty list.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Text;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
using MideFen.Library.Datatables;

namespace MideFen.Business.Master
{
    public class AccountProfileLogic
    {
        /// <summary>
        /// Every repository and query in this class runs on this context. CompanyLogic and
        /// TaskProcessLogic are handed the same instance, so their reads see this object's tracked
        /// entities and can take part in its open transactions.
        /// </summary>
        private MyContext _context = null;
        public AccountProfileLogic()
        {
            // The parameterless constructor creates a private context owned by this object, which
            // it never shares with other callers.
            this._context = new MyContext();
        }

        /// <summary>
        /// Pass a caller's context when this work must share tracked entities or a transaction with
        /// other logic classes.
        /// </summary>
        public AccountProfileLogic(MyContext context)
        {
            this._context = context;
        }

        /// <summary>
        /// Uses HashHelper with Configurator.SecurityKey. Stored passwords are compared by
        /// encrypting the plain input again and testing for equality, so the same input and key
        /// have to yield the same output.
        /// </summary>
        public string encryptString(string plainText)
        {
            HashHelper HP = new HashHelper();
            return HP.EncryptTokenUsingMd5(plainText, Configurator.SecurityKey);
        }

        /// <summary>
        /// Reverses encryptString with the same configured key. saveAccountProfile relies on it to
        /// recover the current plain password, both to reject reuse and to hand it back on the
        /// caller's object.
        /// </summary>
        public string decryptString(string plainText)
        {
            HashHelper HP = new HashHelper();
            return HP.DecryptTokenUsingMd5(plainText, Configurator.SecurityKey);
        }

        /// <summary>
        /// Finds one device row by account, app id and push token. A missing row gives null.
        /// </summary>
        private Device GetDeviceByAccount(Guid accId, string appId, string token)
        {
            var repoDevice = new Repository<Device>(_context);
            return repoDevice.GetQuery().Where(t => t.acc_id.Equals(accId) && t.appId == appId && t.token == token).FirstOrDefault();
        }

        /// <summary>
        /// An empty id list returns no devices. Contains is evaluated against the whole list inside
        /// the query.
        /// </summary>
        public List<Device> GetDevicesByAccIDs(List<Guid> accIDs)
        {
            var repoDevice = new Repository<Device>(_context);
            return repoDevice.GetQuery().Where(t => accIDs.Contains(t.acc_id)).ToList();
        }

        public AccountProfile getAccountProfileById(String id)
        {
            Repository<AccountProfile> repository = new Repository<AccountProfile>(_context);
            // new Guid throws FormatException on a malformed id. SingleOrDefault throws if more
            // than one row shares the id. A missing row gives null.
            return repository.GetQuery().Where(t => t.acc_id.Equals(new Guid(id))).SingleOrDefault();
        }

        public List<AccountProfile> GetAccountProfileByCompanyList(List<Company> companyList)
        {
            Repository<AccountProfile> repository = new Repository<AccountProfile>(_context);
            // The company ids are copied into a plain Guid list so the query can test membership
            // with Contains. An empty company list returns no profiles.
            List<Guid> companys = new List<Guid>();
            foreach (var item in companyList)
            {
                companys.Add(item.comId);
            }
            return repository.GetQuery().Where(t => companys.Contains(t.com_id)).ToList();
        }

        public List<AccountProfile> GetAccountProfileByInsurerSubDepartments(List<InsurerSubDepartment> insurerSubDepartments)
        {
            Repository<AccountProfile> repository = new Repository<AccountProfile>(_context);
            List<string> departments = new List<string>();
            foreach (var item in insurerSubDepartments)
            {
                departments.Add(item.DepId);
            }
            // Each sub-department's DepId is matched against the profile's dev_id field.
            return repository.GetQuery().Where(t => departments.Contains(t.dev_id)).ToList();
        }

        public AccountProfile getAccountProfileByUsernamePassword(String username, String password)
        {
            Repository<AccountProfile> repository = new Repository<AccountProfile>(_context);
            CompanyLogic companyLogic = new CompanyLogic(_context);
            // The password is encrypted first so the query compares stored encrypted text. Only
            // active accounts match, and SingleOrDefault throws if two active rows share the
            // username and password.
            string passEncrypt = encryptString(password);
            AccountProfile accountProfile = repository.GetQuery().Where(t => t.username.Equals(username) && t.password.Equals(passEncrypt) && t.isActive.Equals(true)).SingleOrDefault();
            if (accountProfile != null)
            {
                var profileCompany = companyLogic.GetCompanyById(accountProfile.com_id);
                // A matching account is still rejected, returning null, when its company is
                // inactive. The result of GetCompanyById is dereferenced directly.
                if (profileCompany.isActive == false)
                {
                    accountProfile = null;
                }
            }
            return accountProfile;
        }

        public AccountProfile getExistingAccount(String username)
        {
            Repository<AccountProfile> repository = new Repository<AccountProfile>(_context);
            // Only active accounts count, so an inactive account with the same username does not
            // block saveAccountProfile from creating a new one.
            return repository.GetQuery().Where(t => t.username.Equals(username) && t.isActive.Equals(true)).FirstOrDefault();
        }

        public AccountProfile GetAccountProfileByUsernameAndComId(String username, Guid comId)
        {
            Repository<AccountProfile> repository = new Repository<AccountProfile>(_context);
            // Usernames are checked within one company here. SignUp and SingUpByFacebook therefore
            // allow the same username in different companies.
            return repository.GetQuery().Where(t => t.username.Equals(username) && t.com_id == comId && t.isActive.Equals(true)).FirstOrDefault();
        }


        public AccountProfile GetAccountProfileByFacebookId(String facebookId)
        {
            Repository<AccountProfile> repository = new Repository<AccountProfile>(_context);
            // Unlike the username lookups this uses SingleOrDefault, so two active profiles with
            // one Facebook id make it throw.
            return repository.GetQuery().Where(t => t.facebook_id == facebookId && t.isActive).SingleOrDefault();
        }

        public List<SurveyorDistance> getListSurveyor(Guid comId, float latitude, float longitude, string depId, bool? isOutsource, string surveyorName, bool isAvailable)
        {
            var top = 200;  //ระยะอนุญาติให้หาได้ทั้งหมดแค่นี้ก่อน  เลือกแค่ 200 อันดับแรก
            List<SurveyorDistance> list = new List<SurveyorDistance>();
            try
            {
                // The stored procedure returns surveyors ordered and limited by the procedure
                // itself, capped at top rows. A failure is logged and an empty list is returned,
                // never an exception.
                var surveyorDistanceList = _context.Proc_GetSurveyor_Distance(comId, latitude, longitude, top, depId, isOutsource, surveyorName, isAvailable).ToList();
                list = surveyorDistanceList.ToList();
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "getListSurveyor"), ex);
            }
            return list;
        }

        public List<SurveyorDistance> getListSurveyorAutoAssign(Guid comId, float latitude, float longitude, string depId, bool? isOutsource,
                                                               string surveyorName, bool isAvailable, double maxDistance = 5)
        {
            List<SurveyorDistance> list = new List<SurveyorDistance>();
            try
            {
                // maxDistance, 5 by default, goes to the procedure in the slot where the other
                // searches pass a row count. What that limit means is up to the procedure.
                var surveyorDistanceList = _context.Proc_GetSurveyor_AutoAssign(comId, latitude, longitude, maxDistance, depId, 
                                                    isOutsource, surveyorName, isAvailable).ToList();

                list = surveyorDistanceList.ToList();
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "getListSurveyorAutoAssign"), ex);
            }
            return list;
        }

        public BaseResult<List<APISurveyor>> GetSurveyorForThirdParty(Guid comId, float latitude, float longitude, string taskTypeId)
        {
            var top = 200;  //ระยะอนุญาติให้หาได้ทั้งหมดแค่นี้ก่อน  เลือกแค่ 200 อันดับแรก
            // The procedure is called with an empty department, isOutsource false, an empty name
            // and available-only true, so third-party callers cannot narrow the search further.
            var takeSurveyor = 20;  //จำนวน Surveyor ที่ใกล้ที่สุดที่ต้องการ
            var res = new BaseResult<List<APISurveyor>>();
            try
            {

                var surveyorDistanceList = _context.Proc_GetSurveyor_Distance_Claim(comId, latitude, longitude, top, "", false, "", true).ToList();

                var qSurveyorDistance = surveyorDistanceList.ToList();

                TaskLogic taskLogci = new TaskLogic();
                res.Result = new List<APISurveyor>();

                // When taskTypeId is null or empty, no surveyors are added and Result stays an
                // empty list.
                if (qSurveyorDistance != null && !string.IsNullOrEmpty(taskTypeId))
                {
                    // Only the exact value "INS" selects inspection-capable surveyors. Any other
                    // non-empty value selects claim-capable ones.
                    if (taskTypeId == "INS")
                    {
                        qSurveyorDistance = qSurveyorDistance.Where(t => t.isInspection.HasValue && t.isInspection.Value == true).ToList();
                    }
                    else
                    {
                        qSurveyorDistance = qSurveyorDistance.Where(t => t.isClaim.HasValue && t.isClaim.Value == true).ToList();
                    }
                    // Take runs before OrderByDescending. The first 20 filtered rows, in the order
                    // the procedure returns them, are kept, and only those 20 are re-sorted newest
                    // createDate first. With 50 matches, rows 21 to 50 are dropped whatever their
                    // dates.
                    qSurveyorDistance = qSurveyorDistance.Take(takeSurveyor).OrderByDescending(o => o.createDate).ToList();

                    foreach (var item in qSurveyorDistance)
                    {
                        res.Result.Add(new APISurveyor
                        {
                            AccId = item.accId.ToString(),
                            Latitude = item.latitude,
                            Longitude = item.longitude,
                            IsWorking = taskLogci.CheckOnWorking(item.accId)
                        }); //เพิ่มเงื่อนไขเช็คด้วยว่ากำลังทำงาน
                    }
                }

            }
            catch (Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "GetSurveyorForThirdParty"), ex);
            }


            return res;
        }
        public List<SurveyorDistance> getListSurveyorInsurerFromAplus(Guid comId, float latitude, float longitude, string depId, bool? isOutsource, string surveyorName)
        {
            var top = 200;  //ระยะอนุญาติให้หาได้ทั้งหมดแค่นี้ก่อน  เลือกแค่ 200 อันดับแรก
            List<SurveyorDistance> list = new List<SurveyorDistance>();
            try
            {
                // Same pattern as getListSurveyor, with no availability flag. Failures are logged
                // under the name getListSurveyorTop200.
                var surveyorDistanceList = _context.Proc_GetSurveyor_DistanceInsurerFromAplus(comId, latitude, longitude, top, depId, isOutsource, surveyorName).ToList();
                list = surveyorDistanceList.ToList();
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "getListSurveyorTop200"), ex);
            }
            return list;
        }

        public List<SurveyorDistance> getListSurveyorOnline(float latitude, float longitude)
        {
            List<SurveyorDistance> list = new List<SurveyorDistance>();
            try
            {
                // Only position is passed. Which surveyors count as online is decided entirely by
                // the procedure.
                var surveyorDistanceList = _context.Proc_GetSurveyor_Online(latitude, longitude).ToList();
                list = surveyorDistanceList.ToList();
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "getListSurveyorOnline"), ex);
            }
            return list;
        }
        public List<AccountProfile> GetSurveyors(Guid? comId)
        {
            List<AccountProfile> list = new List<AccountProfile>();
            try
            {
                var repoAccountProfile = new Repository<AccountProfile>(this._context);
                var qAccountProfile = repoAccountProfile.GetQuery().Where(t => t.isActive == true);
                // Surveyor accounts are those with role 4 or 103. SignUp and SingUpByFacebook
                // create accounts with role 103, so self-registered users appear here.
                qAccountProfile = qAccountProfile.Where(t => t.role_id == 4 || t.role_id == 103);

                // A null or empty comId leaves the company filter off and returns active surveyors
                // of every company.
                if (comId.HasValue && comId != null && comId != Guid.Empty)
                {
                    qAccountProfile = qAccountProfile.Where(t => t.com_id == comId);
                }

                list = qAccountProfile.ToList();
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "GetSurveyors"), ex);
            }
            return list;
        }

        /// <summary>
        /// The default Guid is empty, so calling with no arguments returns every profile. A null
        /// isActive skips the active filter.
        /// </summary>
        public IList<AccountProfile> getListAccountProfiles(Guid CompanyId = new Guid(), bool? isActive = null)
        {
            var repoAccountProfile = new Repository<AccountProfile>(this._context);
            IQueryable<AccountProfile> queryResult = repoAccountProfile.GetQuery();

            if (CompanyId != Guid.Empty) {
                queryResult = queryResult.Where(t => t.com_id == CompanyId);
            }

            if (isActive != null) {
                queryResult = queryResult.Where(t => t.isActive == isActive);
            }

            return queryResult.ToList();
        }

        public IList<AccountProfile> getListAccountProfiles(AccountProfileSearchModel model)
        {
            // This changes the shared context, so lazy loading stays off for every later query
            // made through this instance. Navigation properties such as Role in getUserDetail are
            // then filled only if already loaded or included.
            this._context.Configuration.LazyLoadingEnabled = false;
            var queryResult = this._context.Set<AccountProfile>()
                .Include(i => i.Role)
                .Include(i => i.Dept)
                .Include(i => i.Ranking)
                .AsQueryable();

            if (model.CompanyId != Guid.Empty)
            {
                queryResult = queryResult.Where(t => t.com_id == model.CompanyId);
            }
            if (!string.IsNullOrEmpty(model.DeptId))
            {
                queryResult = queryResult.Where(t => t.dev_id == model.DeptId);
            }
            // bool.Parse accepts only "true" or "false" in any letter case. Any other non-empty
            // value throws FormatException.
            if (!string.IsNullOrEmpty(model.isActive))
            {
                var isactive = bool.Parse(model.isActive);
                queryResult = queryResult.Where(t => t.isActive == isactive);
            }

            return queryResult.ToList();
        }

        public List<AccountProfile> getListAccountProfilesByComDep(string compId = "", string dep_id = "")
        {
            var repoAccountProfile = new Repository<AccountProfile>(this._context);
            List<AccountProfile> list = new List<AccountProfile>();
            IQueryable<AccountProfile> queryResult = repoAccountProfile.GetQuery();

            // The active-only filter is applied together with the company filter. With compId ""
            // and dep_id "D1", inactive accounts of department D1 are returned too.
            if (compId != "")
            {
                // Guid.Parse throws on a malformed non-empty compId. An all-zero id parses but
                // adds no filter.
                var company = Guid.Parse(compId);
                if (company != default(Guid))
                {
                    queryResult = queryResult.Where(t => t.com_id == company && t.isActive == true);
                }
            }
            if (!string.IsNullOrEmpty(dep_id))
            {
                queryResult = queryResult.Where(t => t.dev_id == dep_id);
            }

            list = queryResult.ToList();

            return list;
        }

        public DTResult<AccountDataTables> getAccountProfilesByCondition(DTParameters param, Guid compId)
        {
            var repoAccountProfile = new Repository<AccountProfile>(this._context);
            var queryResult = repoAccountProfile.GetQuery();
            List<string> objList = new List<string>();


            // The DataTables column search values are collected by position. The filters below
            // read columns 3, 5 and 9, so the grid's column order must match.
            foreach (var ddp in param.Columns)
            {
                objList.Add(ddp.Search.Value);
            }
            var predicate = ExpressionBuilder.True<AccountProfile>();
            predicate = predicate.And(p => p.com_id == compId);

            // Column 3 is treated as a department id. The values "0", "" or null mean no
            // department filter.
            if (objList[3] != "0" && objList[3] != null && objList[3] != "")
            {
                string dev_id = objList[3];
                predicate = predicate.And(p => p.dev_id == dev_id);
            }
            // Column 5 is read as a number. "1" keeps active accounts and any other number keeps
            // inactive ones, so "0" lists inactive accounts. Non-numeric text throws.
            if (objList[5] != null)
            {
                int isActive = Convert.ToInt16(objList[5]);
                predicate = predicate.And(p => p.isActive == (isActive == 1 ? true : false));
            }
            // Column 9 adds a second company condition joined by And with compId. When the two ids
            // differ, no rows match.
            if (objList[9] != null && objList[9] != "0")
            {
                var comId = new Guid(objList[9]);
                if (comId != Guid.Empty)
                {
                    predicate = predicate.And(p => p.com_id == comId);
                }
            }
            if (param != null)
            {
                // Starting from False and adding Or terms builds "no search text, or any field
                // contains it". A null global search makes the first term true, so every row
                // passes. Text such as "som" matches first or last name, role, department, phone
                // or employee code, ignoring case.
                var subPre = ExpressionBuilder.False<AccountProfile>();
                subPre = subPre.Or(p => param.Search.Value == null);
                subPre = subPre.Or(p => p.first_name.ToLower().Contains(param.Search.Value.ToString().ToLower()));
                subPre = subPre.Or(p => p.last_name.ToLower().Contains(param.Search.Value.ToString().ToLower()));
                subPre = subPre.Or(p => p.Role.roleName.ToLower().Contains(param.Search.Value.ToString().ToLower()));
                subPre = subPre.Or(p => p.Dept.deptName.ToLower().Contains(param.Search.Value.ToString().ToLower()));
                subPre = subPre.Or(p => p.tel.ToLower().Contains(param.Search.Value.ToString().ToLower()));
                subPre = subPre.Or(p => p.empCode.ToLower().Contains(param.Search.Value.ToString().ToLower()));
                predicate = predicate.And(subPre);
            }

            var results = new ResultSet<AccountProfile>();
            // GetResult applies the predicate and the DataTables parameters to the query and sets
            // rowCount, which is then reported as both the filtered and the total count.
            var list = results.GetResult(param, queryResult, predicate)
                .Select((t, i) => new AccountDataTables()
                {
                    acc_id = t.acc_id.ToString(),
                    first_name = t.first_name + " " + t.last_name,
                    tel = t.tel,
                    deptName = t.Dept != null && !string.IsNullOrEmpty(t.Dept.deptName) ? t.Dept.deptName : "-",
                    roleName = t.Role != null ? t.Role.roleName : "-",
                    isActive = t.isActive ? "ใช้งาน" : "ไม่ใช้งาน",
                    updateDate = t.updateDate.ToString(),
                    lastOnline = DateExtension.TimeAgo(t.updateDate.Value).ToString(),
                    dev_id = t.dev_id,
                    com_id = t.com_id.ToString(),
                    emp_code = t.empCode == null ? "" : t.empCode
                }).ToList();
            var dtRes = new DTResult<AccountDataTables>()
            {
                draw = param.Draw,
                data = list,
                recordsFiltered = results.rowCount,
                recordsTotal = results.rowCount
            };

            return dtRes;
        }

        public BaseResult<bool> saveAccountProfile(AccountProfile obj, Authentication authen, TrackingPoint tracking = null)
        {
            var result = new BaseResult<bool>();
            string firstName = authen != null? authen.first_name : "";
            string fullName = authen != null? authen.first_name +" "+ authen.last_name : "";
            
            // Everything up to Commit runs in one transaction, including the tracking point
            // written through TaskProcessLogic on the same context.
            using (var dbContextTransaction = _context.Database.BeginTransaction())
            {
                try
                {
                    var repoAccountProfile = new Repository<AccountProfile>(_context);
                    var genID = new Utility.GenerateID(_context);

                    // The duplicate check covers active accounts only. It blocks creation (empty
                    // acc_id) but not updates.
                    var checkexistingacc = getExistingAccount(obj.username);

                    if (checkexistingacc != null && obj.acc_id == Guid.Empty)
                    {
                        result.Result = false;
                        result.Message = "This user have been created";
                    }
                    else
                    {
                        if (obj.acc_id == Guid.Empty)
                        {
                            // Complexity is checked before the allowed-character set. "abc12345"
                            // fails for lacking an uppercase letter. "Abc12345" passes both
                            // checks. "Abc 1234X" meets complexity but fails the character set
                            // because of the space.
                            var input = obj.password.Trim();
                            var hasOnlyAllowedChars = System.Text.RegularExpressions.Regex.IsMatch(input.Trim(), @"^[a-zA-Z0-9!#$%&'()*+,-./:;<>?@[\]^_`{|}~]*$");
                            var meetsComplexity = System.Text.RegularExpressions.Regex.IsMatch(input.Trim(), @"^(?=.*[a-z])(?=.*[A-Z])(?=.*\d).{8,50}$");

                            if (!meetsComplexity)
                            {
                                result.Message = "รหัสผ่านจะต้องประกอบไปด้วย a-z , A-Z และ 0-9";
                                result.Result = false;
                                // Returning inside the using block disposes the transaction
                                // without Commit. Nothing has been saved yet at this point.
                                return result;
                            }

                            if (!hasOnlyAllowedChars)
                            {
                                result.Message = "กรุณากรอกรหัสผ่าน a-z , A-Z และ 0-9 เท่านั้น";
                                result.Result = false;
                                return result;
                            }
                            obj.password = encryptString(obj.password);
                            obj.createBy = fullName;
                            obj.createDate = DateTime.Now;
                            obj.updateBy = fullName;
                            obj.updateDate = DateTime.Now;

                            // Only accounts of this one fixed company id get an employee code,
                            // taken from GenerateID.GetNewID with key 13.
                            if (obj.com_id.ToString().ToUpper() == "13B00D32-D761-4EAA-9BB5-E6FE4905D04C")
                            {
                                obj.empCode = genID.GetNewID(13, "", "");
                            }

                            // A new account is marked available only when the tracking point has
                            // both coordinates and a latitude other than "0".
                            if (tracking != null && !string.IsNullOrEmpty(tracking.Latitude) && !string.IsNullOrEmpty(tracking.Longitude) && tracking.Latitude != "0")
                            {
                                obj.IsAvailable = true;
                            }

                            repoAccountProfile.Add(obj);
                            repoAccountProfile.SaveChanges();
                        }
                        else
                        {

                            var repoP = repoAccountProfile.Find(t => t.acc_id == obj.acc_id);
                            var accProfile = repoP.FirstOrDefault();

                            if (accProfile != null)
                            {
                                accProfile.first_name = obj.first_name;
                                accProfile.last_name = obj.last_name;
                                var pass = decryptString(accProfile.password);



                                // obj.password is compared with the stored encrypted text. A
                                // caller that sends the stored value back unchanged skips
                                // validation and keeps the password. Any other value is treated as
                                // a new plain password.
                                if (accProfile.password != obj.password)
                                {
                                    var input = obj.password.Trim();
                                    var hasOnlyAllowedChars = System.Text.RegularExpressions.Regex.IsMatch(input.Trim(), @"^[a-zA-Z0-9!#$%&'()*+,-./:;<>?@[\]^_`{|}~]*$");
                                    var meetsComplexity = System.Text.RegularExpressions.Regex.IsMatch(input.Trim(), @"^(?=.*[a-z])(?=.*[A-Z])(?=.*\d).{8,50}$");
                                    // pass holds the decrypted current password, so this is true
                                    // when the new plain password equals the old one.
                                    var passChk = pass == obj.password;

                                    if (!meetsComplexity)
                                    {
                                        result.Message = "รหัสผ่านจะต้องประกอบไปด้วย a-z , A-Z และ 0-9";
                                        result.Result = false;
                                        return result;
                                    }

                                    if (!hasOnlyAllowedChars)
                                    {
                                        result.Message = "กรุณากรอกรหัสผ่าน a-z , A-Z และ 0-9 เท่านั้น";
                                        result.Result = false;
                                        return result;
                                    }

                                    // Reusing the current password is rejected only after the
                                    // format checks have passed.
                                    if (passChk)
                                    {
                                        result.Message = "รหัสผ่านนี้ถูกใช้ในปัจจุบัน กรุณาเลือกรหัสผ่านอื่น";
                                        result.Result = false;
                                        return result;
                                    }

                                    accProfile.password = encryptString(obj.password);
                                    accProfile.lastupdate_password = DateTime.Now;
                                }
                                //รหัสพนักงาน
                                obj.empCodeRef = accProfile.empCodeRef;
                                // The caller's object receives the stored employee code reference
                                // and the current plain password, decrypted after any change made
                                // above.
                                obj.password = decryptString(accProfile.password);
                                accProfile.tel = obj.tel;
                                accProfile.email = obj.email;
                                // username is assigned to itself, so an update never changes the
                                // username even if obj carries a different one.
                                accProfile.username = accProfile.username;
                                accProfile.com_id = obj.com_id;
                                accProfile.dev_id = obj.dev_id;
                                accProfile.gender = obj.gender;
                                accProfile.email = obj.email;
                                accProfile.dev_id = obj.dev_id;
                                accProfile.picture = obj.picture;
                                accProfile.role_id = obj.role_id;
                                accProfile.address = obj.address;
                                accProfile.isActive = obj.isActive;

                                if (tracking != null && !string.IsNullOrEmpty(tracking.Latitude) && !string.IsNullOrEmpty(tracking.Longitude) && tracking.Latitude != "0")
                                {
                                    accProfile.IsAvailable = true;
                                }

                                accProfile.updateBy = fullName;
                                accProfile.updateDate = DateTime.Now;
                                accProfile.IsInspection = obj.IsInspection;
                                accProfile.IsClaim = obj.IsClaim;
                                accProfile.rankId = obj.rankId;
                                accProfile.IsExpired_Password = obj.IsExpired_Password;
                                accProfile.IsForce_Password = obj.IsForce_Password;
                                accProfile.LocationPlace = obj.LocationPlace;
                                repoAccountProfile.SaveChanges();
                            }
                        }

                        // This block runs for both new and updated accounts. Unlike the
                        // availability check above, it does not reject a latitude of "0".
                        if (tracking != null && !string.IsNullOrEmpty(tracking.Latitude) && !string.IsNullOrEmpty(tracking.Longitude))
                        {
                            TaskProcessLogic taskprocess = new TaskProcessLogic(_context);
                            var lasttracking = taskprocess.GetTrackingPoint(obj.acc_id);
                            // A new tracking point is written only when both latitude and
                            // longitude differ from the last stored point. Moving along one axis
                            // alone, with latitude unchanged and longitude changed, adds no point.
                            if (lasttracking.Latitude != tracking.Latitude && lasttracking.Longitude != tracking.Longitude)
                            {
                                // obj.acc_id becomes the tracking owner. For a new account this is
                                // whatever the id holds after the earlier SaveChanges.
                                tracking.AccId = obj.acc_id;
                                taskprocess.CreateTrackingPoint(tracking);
                            }
                        }


                        result.Result = true;
                        dbContextTransaction.Commit();
                    }
                }
                catch (Exception ex)
                {
                    // Any failure rolls back the whole save, including the profile and the
                    // tracking point, and is logged with the editor's first name.
                    result.Message = ex.Message;
                    dbContextTransaction.Rollback();
                    logger.Error(string.Format("Method = {0},User = {1}", "saveAccountProfile", firstName), ex);
                }
            }

            return result;
        }

        public List<Ranking> getListRanking(bool? isActive = null)
        {
            List<Ranking> list = new List<Ranking>();
            try
            {
                var repRanking = new Repository<Ranking>(this._context);
                var qRanking = repRanking.GetQuery();

                if (isActive != null)
                {
                    qRanking = qRanking.Where(t => t.isActive == isActive);
                }

                list = qRanking.ToList();
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("Method = {0}", "getListRanking"), ex);
            }
            return list;
        }

        public BaseResult<APIAccountInfo> signIn(string user = "", string pass = "", string facebook = "")
        {
            BaseResult<APIAccountInfo> result = new BaseResult<APIAccountInfo>();
            try
            {
                // The two checks run in order. With no username and no Facebook id the result is
                // 405. With no Facebook id and a missing username or password it is also 405, and
                // the second check only runs while the status is still "200".
                if (string.IsNullOrEmpty(user)
                    && string.IsNullOrEmpty(facebook))
                {
                    result.StatusCode = "405";
                    result.Message = "Please insert Username";
                }
                if (result.StatusCode.Equals("200")
                    && string.IsNullOrEmpty(facebook)
                    && ((string.IsNullOrEmpty(user) || string.IsNullOrEmpty(pass))))
                {
                    result.StatusCode = "405";
                    result.Message = "Please insert User or password";
                }
                if (result.StatusCode.Equals("200"))
                {
                    APIAccountInfo data = new APIAccountInfo();
                    AccountProfile account = new AccountProfile();
                    CompanyLogic companyLogic = new CompanyLogic(this._context);
                    var repoAccPro = new Repository<AccountProfile>(this._context);
                    // A Facebook id takes precedence over username and password when both are
                    // supplied. Facebook logins skip the company-active check that password logins
                    // go through.
                    if (!string.IsNullOrEmpty(facebook))
                    {
                        account = repoAccPro.Find(x => x.facebook_id == facebook && x.isActive).FirstOrDefault();
                    }
                    else
                    {
                        string encodePass = encryptString(pass);
                        account = repoAccPro.Find(x => x.username == user && x.password == encodePass && x.isActive.Equals(true)).FirstOrDefault();
                        if (account != null)
                        {
                            var profileCompany = companyLogic.GetCompanyById(account.com_id);
                            if (profileCompany.isActive == false)
                            {
                                account = null;
                            }
                        }
                    }
                    // Result carries only the account id. Every failed match, including an
                    // inactive company, returns 403 with the same message.
                    if (account != null)
                    {
                        data.AccId = account.acc_id;
                        result.Result = data;
                    }
                    else
                    {
                        result.StatusCode = "403";
                        result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                    }
                }
            }
            catch (Exception e)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = e.Message;
            }

            return result;
        }

        public BaseResult<APIAccountResString> signIn(APIAccount account)
        {
            BaseResult<APIAccountResString> result = new BaseResult<APIAccountResString>();

            try
            {
                // DataAnnotation validation runs before any lookup, and its messages are returned
                // with 405.
                EntityValidationResult validateResult = DataAnnotation.ValidateEntity(account);

                if (validateResult.HasError)
                {
                    result.StatusCode = "405";
                    result.Message = validateResult.HasErrorMessage;
                    return result;
                }

                // This delegates to the username and password overload with no Facebook id, then
                // copies its status and message on failure.
                var signInbase = signIn(account.username, account.password);

                if (signInbase.StatusCode == "200")
                {
                    result.Result = new APIAccountResString()
                    {
                        accid = signInbase.Result.AccId.ToString()
                    };
                }
                else
                {
                    result.StatusCode = signInbase.StatusCode;
                    result.Message = signInbase.Message;
                    result.SystemErrorMessage = signInbase.Message;
                }

            }
            catch (Exception e)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = e.Message;
            }
            return result;
        }

        public BaseResult<APIAccountResString> signInByFacebookId(APISigninByFacebook request)
        {
            BaseResult<APIAccountResString> result = new BaseResult<APIAccountResString>();
            try
            {
                EntityValidationResult validateResult = DataAnnotation.ValidateEntity(request);

                if (validateResult.HasError)
                {
                    result.StatusCode = "405";
                    result.Message = validateResult.HasErrorMessage;
                    return result;
                }
                var repoAccPro = new Repository<AccountProfile>(this._context);
                // This lookup matches only the Facebook id on an active account, with no password
                // and no company-active check.
                var account = repoAccPro.Find(x => x.facebook_id == request.FacebookId && x.isActive).FirstOrDefault();

                if (account != null)
                {
                    result.Result = new APIAccountResString()
                    {
                        accid = account.acc_id.ToString()
                    };
                }
                else
                {
                    result.StatusCode = "403";
                    result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                }
            }
            catch (Exception e)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = e.Message;
            }
            return result;
        }

        public BaseResult<APIAccountSignupResponse> SignUp(APIAccountSignupRequest request)
        {
            BaseResult<APIAccountSignupResponse> result = new BaseResult<APIAccountSignupResponse>();
            try
            {
                DepartmentLogic dl = new DepartmentLogic();
                // The reference code is looked up as an active department id before validation.
                // The 412 answer is only reached after validation passes.
                Department dep = dl.GetDepartmentByDeptIdIsActive(request.ReferenceCode);

                EntityValidationResult validateResult = DataAnnotation.ValidateEntity(request);

                if (validateResult.HasError)
                {
                    result.StatusCode = "405";
                    result.Message = validateResult.HasErrorMessage;
                    return result;
                }

                if (dep == null)
                {
                    result.StatusCode = "412";
                    result.Message = "กรุณาตรวจสอบรหัสอ้างอิงอีกครั้ง";
                    return result;
                }

                // The username must be unique among active accounts of the department's company. A
                // duplicate gives 410.
                var exisitingAccount = GetAccountProfileByUsernameAndComId(request.Username, dep.company.comId);

                if (exisitingAccount == null)
                {
                    string fullName = request.FirstName + " " + request.LastName;
                    string encPassword = encryptString(request.Password);
                    var repoAccount = new Repository<AccountProfile>(this._context);
                    // Self-registered accounts get role 103 and inspection but not claim rights,
                    // and are created active in the referenced department and company.
                    var newAccount = new AccountProfile()
                    {
                        username = request.Username,
                        password = encPassword,
                        createBy = fullName,
                        updateBy = fullName,
                        isActive = true,
                        first_name = request.FirstName,
                        last_name = request.LastName,
                        address = request.Address,
                        gender = request.Gender,
                        tel = request.Tel,
                        dev_id = dep.deptId,
                        com_id = dep.company.comId,
                        IsInspection = true,
                        IsClaim = false,
                        role_id = 103,
                        createDate = DateTime.Now,
                        updateDate = DateTime.Now
                    };

                    repoAccount.Add(newAccount);
                    repoAccount.SaveChanges();

                    // The id returned is the value acc_id holds after SaveChanges.
                    result.Result = new APIAccountSignupResponse()
                    {
                        AccId = newAccount.acc_id.ToString()
                    };
                }
                else
                {
                    result.StatusCode = "410";
                    result.Message = "Username นี้มีผู้ใช้งานอยู่แล้ว กรุณาตรวจสอบอีกครั้ง";
                }
            }
            catch (Exception e)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = e.Message;
            }
            return result;
        }
        public BaseResult<APIAccountSigninResponse> SingUpByFacebook(APIAccountSigninByFacebookRequest request)
        {
            BaseResult<APIAccountSigninResponse> result = new BaseResult<APIAccountSigninResponse>();
            try
            {
                DepartmentLogic dl = new DepartmentLogic();
                Department dep = dl.GetDepartmentByDeptIdIsActive(request.ReferenceCode);

                EntityValidationResult validateResult = DataAnnotation.ValidateEntity(request);

                if (validateResult.HasError)
                {
                    result.StatusCode = "405";
                    result.Message = validateResult.HasErrorMessage;
                    return result;
                }

                if (dep == null)
                {
                    result.StatusCode = "412";
                    result.Message = "กรุณาตรวจสอบรหัสอ้างอิงอีกครั้ง";
                    return result;
                }

                // Both lookups run before any branch. A username clash (410) is reported before a
                // Facebook id clash (411).
                var exisitingUser = GetAccountProfileByUsernameAndComId(request.Username, dep.company.comId);
                var exisitingFacebook = GetAccountProfileByFacebookId(request.FacebookId);

                if (exisitingUser != null)
                {
                    result.StatusCode = "410";
                    result.Message = "Username นี้มีผู้ใช้งานอยู่แล้ว กรุณาตรวจสอบอีกครั้ง";
                }
                else if (exisitingFacebook != null)
                {
                    result.StatusCode = "411";
                    result.Message = "Facebook Id ซ้ำกับในระบบ";
                }
                else
                {
                    var repoAccount = new Repository<AccountProfile>(this._context);
                    string fullName = request.FirstName + " " + request.LastName;
                    string encPassword = encryptString(request.Password);

                    var newAccount = new AccountProfile()
                    {
                        facebook_id = request.FacebookId,
                        first_name = request.FirstName,
                        last_name = request.LastName,
                        username = request.Username,
                        password = encPassword,
                        tel = request.Tel,
                        address = request.Address,
                        gender = request.Gender,
                        isActive = true,
                        dev_id = dep.deptId,
                        com_id = dep.company.comId,
                        IsInspection = true,
                        IsClaim = false,
                        role_id = 103,
                        createBy = fullName,
                        updateBy = fullName,
                        createDate = DateTime.Now,
                        updateDate = DateTime.Now
                    };
                    repoAccount.Add(newAccount);
                    repoAccount.SaveChanges();
                    result.Result = new APIAccountSigninResponse()
                    {
                        AccId = newAccount.acc_id.ToString()
                    };
                }
            }
            catch (Exception e)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = e.Message;
            }
            return result;
        }

        public BaseResult<string> ChangePassword(string uuid, string password)
        {
            BaseResult<string> result = new BaseResult<string>();
            try
            {
                // Both checks always run. With an empty password and an unknown id the message
                // ends as "User not found". A malformed uuid throws and becomes 500.
                if (string.IsNullOrEmpty(password))
                {
                    result.StatusCode = "405";
                    result.Message = "Password is required";
                }

                var repoAccPro = new Repository<AccountProfile>(this._context);
                var Profile = repoAccPro.Find(x => x.acc_id == new Guid(uuid)).FirstOrDefault();
                if (Profile == null)
                {
                    result.StatusCode = "405";
                    result.Message = "User not found";
                }

                // Only a result still at "200" saves. This method does not enforce the complexity
                // rules used by saveAccountProfile, nor does it set lastupdate_password.
                if (result.StatusCode == "200")
                {
                    string encPassword = encryptString(password);
                    Profile.password = encPassword;
                    repoAccPro.SaveChanges();
                }
            }
            catch (Exception e)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = e.Message;
            }

            return result;
        }

        public BaseResult<string> ForgetPassword(string uuid)
        {
            BaseResult<string> result = new BaseResult<string>();
            try
            {
                // A new six-character password is generated and saved before the email is
                // composed.
                int passLegth = 6;
                string password = RandomPassword.Generate(passLegth);
                AccountProfile acc = getAccountProfileById(uuid);
                // An existing account without an email stops the reset before the password is
                // changed.
                if (acc != null && string.IsNullOrEmpty(acc.email))
                {
                    throw new Exception("Email User not found !!!");
                }
                // The reset reuses ChangePassword, so an unknown uuid ends with its 405 and no
                // mail.
                result = ChangePassword(uuid, password);
                if (result.StatusCode.Equals("200"))
                {
                    int port = 0;
                    // An unparsable MailPort leaves port at 0.
                    int.TryParse(Configurator.MailPort, out port);
                    bool enableSSL = true;
                    bool.TryParse(Configurator.MailSSL, out enableSSL);
                    StringBuilder mailMessage = new StringBuilder();
                    mailMessage.AppendFormat("เรียนคุณ{0}<br/>", acc.first_name);
                    mailMessage.Append("&nbsp;&nbsp;&nbsp;&nbsp;ขณะนี้ระบบได้ทำการ reset password ใหม่<br/>");
                    mailMessage.AppendFormat("&nbsp;&nbsp;&nbsp;&nbsp;Password ใหม่ของคุณคือ: {0}", password);
                    mailMessage.Append("<br/><br/>ขอบคุณครับ<br/>Admin Claimdi");
                    MideFen.Library.SendMail mail = new SendMail(Configurator.MailHost, Configurator.MailUser, Configurator.MailPass, port, enableSSL);
                    mail.SenderName = "Claimdi Service";
                    mail.Subject = "[Change password]";
                    mail.MailToHTML = true;
                    mail.Body = mailMessage.ToString();
                    mail.mailSendFrom = Configurator.MailUser;
                    if (!string.IsNullOrEmpty(acc.email))
                    {
                        mail.ToUser = acc.email;
                    }
                    else
                    {
                        throw new Exception("Email User not found !!!");
                    }

                    // The new password is already saved at this point, so a failed send returns
                    // 500 while the account keeps the new password.
                    if (!mail.Sending())
                    {
                        result.StatusCode = "500";
                        result.Message = "Sending email Error";
                    }
                }
            }
            catch (Exception e)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = e.Message;
            }
            return result;
        }
        public BaseResult<bool> updateApiAccountProfile(APIAccountInfo obj)
        {
            var result = new BaseResult<bool>();
            using (var dbContextTransaction = _context.Database.BeginTransaction())
            {
                try
                {
                    var repoAccountProfile = new Repository<AccountProfile>(_context);
                    // Only active accounts can be updated. A missing one returns 403 and leaves
                    // the transaction uncommitted.
                    var account = repoAccountProfile.Find(t => t.acc_id == obj.AccId && t.isActive).FirstOrDefault();
                    if (account == null)
                    {
                        result.StatusCode = "403";
                        result.Message = "ไม่พบ User นี้ในระบบ";
                    }
                    else
                    {
                        account.address = obj.Address;
                        account.email = obj.Email;
                        account.first_name = obj.FirstName;
                        account.last_name = obj.LastName;
                        // The province code is stored as an integer, 0 when absent. A non-numeric
                        // code throws, which rolls back and returns 500.
                        account.provice_id = (obj.Province != null && !string.IsNullOrEmpty(obj.Province.provinceCode))
                                             ? Convert.ToInt32(obj.Province.provinceCode) : 0;
                        account.tel = obj.Tel;
                        account.isActive = true;
                        account.updateBy = obj.FirstName + " " + obj.LastName;
                        account.updateDate = DateTime.Now;
                        // An empty ImageUrl keeps the existing picture rather than clearing it.
                        if (!string.IsNullOrEmpty(obj.ImageUrl))
                        {
                            account.picture = obj.ImageUrl;
                        }
                        repoAccountProfile.SaveChanges();
                        dbContextTransaction.Commit();
                        result.Result = true;
                    }
                }
                catch (Exception e)
                {
                    dbContextTransaction.Rollback();
                    result.Result = false;
                    result.StatusCode = "500";
                    result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                    result.SystemErrorMessage = e.Message;
                }
            }
            return result;
        }

        /// <summary>
        /// Only updateDate is refreshed. getAccountProfilesByCondition turns this date into the
        /// last-online text.
        /// </summary>
        public BaseResult<bool> updateTrakingAccountProfile(Guid accId)
        {
            var result = new BaseResult<bool>();
            using (var dbContextTransaction = _context.Database.BeginTransaction())
            {
                try
                {
                    var repoAccountProfile = new Repository<AccountProfile>(_context);
                    var account = repoAccountProfile.Find(t => t.acc_id == accId && t.isActive).FirstOrDefault();
                    if (account == null)
                    {
                        result.StatusCode = "403";
                        result.Message = "ไม่พบ User นี้ในระบบ";
                    }
                    else
                    {
                        account.updateDate = DateTime.Now;
                        repoAccountProfile.SaveChanges();
                        dbContextTransaction.Commit();
                        result.Result = true;
                    }
                }
                catch (Exception e)
                {
                    dbContextTransaction.Rollback();
                    result.Result = false;
                    result.StatusCode = "500";
                    result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                    result.SystemErrorMessage = e.Message;
                }
            }
            return result;
        }

        public BaseResult<bool> saveApiGuestMember(APIAccountInfo obj)
        {
            var result = new BaseResult<bool>();
            // A null request is rejected before any database work.
            if (obj == null)
            {
                result.StatusCode = "500";
                result.Message = "Device not found";
                return result;
            }
            try
            {
                var repoAccountProfile = new Repository<AccountProfile>(_context);
                // Guest accounts have role 99, no username or password, and take their company and
                // department from the request. Result is not set on success.
                var accProfile = new AccountProfile() 
                {
                    first_name = "Guest",
                    isActive = true,
                    role_id = 99,
                    com_id = obj.CompanyId,
                    dev_id = obj.DepId,
                    createBy = "systemApi",
                    createDate = DateTime.Now,
                    updateBy = "systemApi",
                    updateDate = DateTime.Now
                };
                repoAccountProfile.Add(accProfile);
                repoAccountProfile.SaveChanges();
            }
            catch (Exception ex)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = ex.Message;
            }
            return result;
        }

        public APIAccountInfoTimeOnline GetUserTimeOnline(string accId)
        {
            // Sums the minutes between start_date and end_Date over log rows whose update_date
            // falls in the current month and year on the database server's clock. The total is
            // split into hours and remaining minutes as text, so 135 minutes gives "2" and "15".
            string sql = @" select O.acc_id, CONVERT(varchar(10),(sum(DATEDIFF(minute,start_date,end_Date)) / 60))  as HourOnline
                                    ,CONVERT(varchar(10),(sum(DATEDIFF(minute,start_date,end_Date)) % 60)) as MinuteOnline
                                    from [dbo].[Online_Log] O
                                    where  DATEPART(MM, O.update_date) = DATEPART(MM, GETDATE())
                                    and DATEPART(YYYY, O.update_date) = DATEPART(YYYY, GETDATE())
                                    and O.acc_id= @acc_id
                                    group by O.acc_id ";
            // The SqlParameter name binds to @acc_id in the query. With no rows in the current
            // month, FirstOrDefault returns null.
            var queryResult = _context.Database.SqlQuery<APIAccountInfoTimeOnline>(sql, new System.Data.SqlClient.SqlParameter("acc_id", accId));
            return queryResult.FirstOrDefault();
        }

        public BaseResult<APIAccountInfo> getUserDetail(string uuid)
        {
            BaseResult<APIAccountInfo> result = new BaseResult<APIAccountInfo>();
            try
            {
                // A malformed uuid makes getAccountProfileById throw, which becomes 500. A missing
                // profile gives 403 and skips the mapping below.
                AccountProfile profile = getAccountProfileById(uuid);
                if (profile == null)
                {
                    result.StatusCode = "403";
                    result.Message = "User not found";
                }
                if (result.StatusCode == "200")
                {

                    APIAccountInfo socialData = new APIAccountInfo();
                    socialData.AccId = profile.acc_id;
                    socialData.Address = profile.address;
                    socialData.CompanyId = profile.com_id;
                    socialData.DepId = profile.dev_id;
                    socialData.Email = profile.email;
                    socialData.FacebookId = profile.facebook_id;
                    socialData.FirstName = profile.first_name;
                    socialData.LastName = profile.last_name;
                    socialData.Tel = profile.tel;
                    socialData.Username = profile.username;
                    socialData.EmpCode = profile.empCode;
                    socialData.RankId = profile.rankId;
                    // Role is read through the navigation property. After
                    // getListAccountProfiles(model) has turned lazy loading off on this context,
                    // Role may be null here even when role_id is set.
                    var role = profile.Role;
                    if (role != null)
                    {
                        socialData.Role = new APIRole()
                        {
                            role_id = role.roleId,
                            role_name = role.roleName
                        };
                    }
                    APIProvince proviceData = new APIProvince();
                    RegionLogic regionLogic = new RegionLogic();
                    // The province is looked up by the stored provice_id, and only the first match
                    // is used.
                    List<Province> Provinces = regionLogic.provinceID(profile.provice_id);
                    if (Provinces.Count() > 0)
                    {
                        var p = Provinces.FirstOrDefault();
                        proviceData.provinceCode = p.provinceCode;
                        proviceData.provinceName = p.provinceName;
                        socialData.Province = proviceData;
                    }
                    if (!string.IsNullOrEmpty(profile.picture))
                    {
                        // The stored picture name is joined onto the configured images path to
                        // form the returned URL.
                        string link = System.IO.Path.Combine(Configurator.AccountImagesPath, profile.picture);
                        socialData.ImageUrl = link;
                    }
                    var timeOnlineData = GetUserTimeOnline(uuid);
                    if (timeOnlineData != null)
                    {
                        socialData.HourOnline = timeOnlineData.HourOnline;
                        socialData.MinuteOnline = timeOnlineData.MinuteOnline;
                    }
                    result.Result = socialData;
                }
            }
            catch (Exception e)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = e.Message;
            }
            return result;
        }

        public BaseResult<string> Subscribe(APIDevice obj)
        {
            BaseResult<string> result = new BaseResult<string>();
            try
            {
                EntityValidationResult validateResult = DataAnnotation.ValidateEntity(obj);

                if (validateResult.HasError)
                {
                    result.StatusCode = "405";
                    result.Message = validateResult.HasErrorMessage;
                    return result;
                }

                var repoDevice = new Repository<Device>(_context);
                // Every device carrying this token is removed, whichever account it belonged to,
                // so a push token ends up registered to only the newest account.
                var deleteDevice = repoDevice.GetQuery().Where(t => t.token == obj.token);
                foreach (Device device in deleteDevice)
                {
                    repoDevice.Remove(device);
                }

                var newDevice = new Device()
                {
                    acc_id = new Guid(obj.accId),
                    appId = obj.appId,
                    deviceType = obj.deviceType,
                    manufacturer = obj.manufaturer,
                    model = obj.model,
                    os_version = obj.os_version,
                    token = obj.token,
                    createDate = DateTime.Now,
                    updateDate = DateTime.Now,
                    appVersion = obj.appVersion
                };

                repoDevice.Add(newDevice);
                repoDevice.SaveChanges();
            }
            catch (Exception e)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = e.Message;
            }
            return result;
        }

        public BaseResult<bool> UpdateAPISetting(APISettingRequest obj)
        {
            BaseResult<bool> result = new BaseResult<bool>();
            try
            {
                var repoAccountProfile = new Repository<AccountProfile>(_context);
                // Guid.Parse throws on a malformed id, giving 500 with Result false.
                Guid AccId = Guid.Parse(obj.AccId);
                var account = repoAccountProfile.Find(t => t.acc_id == AccId).FirstOrDefault();
                if (account != null)
                {
                    account.IsAvailable = obj.IsAvailable;
                    account.updateBy = account.first_name + " " + account.last_name;
                    account.updateDate = DateTime.Now;
                    repoAccountProfile.SaveChanges();
                    result.Result = true;
                }
                else
                {
                    result.Result = false;
                    result.StatusCode = "403";
                    result.Message = "ไม่พบข้อมูลนี้ในระบบกรุณาลองใหม่อีกครั้ง";
                }
            }
            catch (Exception e)
            {
                result.Result = false;
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = e.Message;
            }

            return result;
        }

        public BaseResult<bool> SignOutByToken(string AccId, string Token)
        {
            var result = new BaseResult<bool>();
            try
            {
                // An unknown account returns the default result with nothing changed.
                var data = this.getAccountProfileById(AccId);
                if (data != null)
                {
                    // The profile change has no save of its own. The only SaveChanges call here is
                    // on the device repository, which is built over the same context.
                    data.IsAvailable = false;
                    var repoDevice = new Repository<Device>(_context);
                    // SingleOrDefault throws if the account has two device rows with this token.
                    var device = repoDevice.GetQuery().Where(t => t.acc_id.Equals(new Guid(AccId)) && t.token == Token).SingleOrDefault();
                    if (device != null)
                    {
                        repoDevice.Remove(device);
                    }
                    repoDevice.SaveChanges();
                }

            }
            catch (Exception e)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = e.Message;
            }
            return result;
        }

        public List<AccountProfile> GetAccountProfilesSameRoleByAccId(string accId)
        {
            AccountProfile dataAccountProfile = this.getAccountProfileById(accId);
            Repository<AccountProfile> repoAccountProfile = new Repository<AccountProfile>(this._context);
            // Returns every profile, active or not and across all companies, that shares the given
            // account's role, including the account itself.
            return repoAccountProfile.GetQuery().Where(t => t.role_id == dataAccountProfile.role_id).ToList();
        }

        public Int32 inActiveAccount(String acc_id)
        {
            Boolean retinactive = false;
            Repository<AccountProfile> repository = new Repository<AccountProfile>(_context);
            AccountProfile accountProfile = repository.GetQuery().Where(t => t.acc_id.Equals(new Guid(acc_id))).SingleOrDefault();

            if (accountProfile != null)
            {
                accountProfile.isActive = false;
                repository.SaveChanges();
                retinactive = true;
            }

            // Returns 1 when the account was found and deactivated, and 0 when no account has that
            // id.
            return Convert.ToInt32(retinactive);
        }

        public TrackingPoint GetTrackingPoint(Guid acc_id)
        {


            Repository<TrackingPoint> repository = new Repository<TrackingPoint>(_context);
            // The tracking point with the highest TrackingId is treated as the latest. With no
            // points, an empty TrackingPoint is returned, not null.
            IQueryable<TrackingPoint> queryTrack = repository.Find(t => t.AccId == acc_id);
            TrackingPoint result = new TrackingPoint();
            if (queryTrack.Count() > 0)
            {
                int lastTracking = queryTrack.Max(t => t.TrackingId);
                result = repository.Find(t => t.TrackingId == lastTracking).FirstOrDefault();
            }
            return result;
        }

        public BaseResult<string> ForceChangePassword(string uuid, string password)
        {
            BaseResult<string> result = new BaseResult<string>();
            try
            {
                if (string.IsNullOrEmpty(password))
                {
                    result.StatusCode = "405";
                    result.Message = "Password is required";
                }

                var repoAccPro = new Repository<AccountProfile>(this._context);
                var Profile = repoAccPro.Find(x => x.acc_id == new Guid(uuid)).FirstOrDefault();
                if (Profile == null)
                {
                    result.StatusCode = "405";
                    result.Message = "User not found";
                }

                // Same flow as ChangePassword, but it also clears the force-change flag and stamps
                // the password change time.
                if (result.StatusCode == "200")
                {
                    string encPassword = encryptString(password);
                    Profile.password = encPassword;
                    Profile.IsForce_Password = false;
                    Profile.lastupdate_password = DateTime.Now;
                    repoAccPro.SaveChanges();
                }
            }
            catch (Exception e)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = e.Message;
            }

            return result;
        }

        public BaseResult<bool> CheckoldPassword(string uuid, string new_password)
        {
            BaseResult<bool> result = new BaseResult<bool>();
            try
            {
                // The given password is encrypted and matched against the account's stored value.
                // Result is true only when it equals the current password.
                string ecryptPass = encryptString(new_password);
                var repoAccPro = new Repository<AccountProfile>(this._context);
                var Profile = repoAccPro.Find(x => x.acc_id == new Guid(uuid) && x.password == ecryptPass).FirstOrDefault();

                if (Profile == null)
                {
                    result.Result = false;
                }
                else
                {
                    result.Result = true; 
                }
            }
            catch (Exception e)
            {
                result.StatusCode = "500";
                result.Message = "กรุณาติดต่อผู้ดูแลระบบ";
                result.SystemErrorMessage = e.Message;
            }

            return result;
        }

        /// <summary>
        /// One log4net logger shared by all instances. The list and search methods and
        /// saveAccountProfile write their caught exceptions here.
        /// </summary>
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(AccountProfileLogic));
    }
}
