/*
 * Maps the application's entity classes to a SQL Server schema through Entity Framework 6 and
 * wraps many stored procedures and hand-written report queries as typed methods. OnModelCreating
 * turns off some default conventions and registers one configuration object per entity. Each
 * wrapper turns its arguments into SqlParameter objects, mapping null, empty or sentinel inputs to
 * DBNull, empty strings or defaults as that procedure expects, then passes them to
 * Database.SqlQuery or Database.ExecuteSqlCommand. SqlQuery results are DbRawSqlQuery<T> objects
 * that run only when the caller enumerates them, so the context must still be undisposed at that
 * point. ExecuteSqlCommand runs at once. The wrappers share no state beyond the context's
 * connection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Linq;
using System.Data.Entity.ModelConfiguration.Conventions;
using MideFen.DataAccess.Entity;

using System.Web;
using MideFen.DataAccess;
using MideFen.DataAccess.Object;
using MideFen.DataAccess.AccountEntity;
using MideFen.DataAccess.SurveyorPointEntity;
using System.Globalization;
namespace MideFen.DataAccess
{
    /// <summary>
    /// Context class that callers create per unit of work. It declares no DbSet properties, so the
    /// model is built from the configurations registered in OnModelCreating and the types they
    /// reach; data is read either through Set&lt;T&gt;() on those types or through the raw query
    /// wrappers below.
    /// </summary>
    public class MyContext : DbContext
    {
        /// <summary>
        /// Hands the argument straight to the DbContext base constructor, which in EF 6 accepts a
        /// connection string, a "name=..." entry from the config file, or a database name.
        /// </summary>
        public MyContext(string configurationName)
            : base(configurationName)
        {

        }
        /// <summary>
        /// Uses whatever Configurator.CrmSqlConnection holds as the base constructor argument. This
        /// is the constructor used when callers write new MyContext() with no arguments.
        /// </summary>
        public MyContext()
            : base(MideFen.DataAccess.Object.Configurator.CrmSqlConnection)
        {
        }

        /// <summary>
        /// EF calls this once per context type in an application domain and caches the resulting
        /// model, so changes here take effect only after a restart, not per instance.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Without pluralizing, a class maps to a table of the same singular name unless its
            // configuration sets another name; for example a class Task maps to table Task, which
            // matches the table names the hand-written SQL below uses (task, CarInfo,
            // AccountProfile).
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            modelBuilder.Conventions.Remove<IncludeMetadataConvention>();
            // With these two discovery conventions removed, properties are no longer treated as
            // foreign keys just because their names follow the type-name or navigation-name
            // pattern. Relationships that rely on such names must be declared in the configuration
            // classes.
            modelBuilder.Conventions.Remove<TypeNameForeignKeyDiscoveryConvention>();
            modelBuilder.Conventions.Remove<NavigationPropertyNameForeignKeyDiscoveryConvention>();
            // Every Add below contributes one entity mapping. Registering the same entity type
            // twice, or two configurations for one CLR type, makes model building fail, so each
            // type should appear once in this list.
            modelBuilder.Configurations.Add(new GeographyConfig());
            modelBuilder.Configurations.Add(new DistrictConfig());
            modelBuilder.Configurations.Add(new ProvinceConfig());
            modelBuilder.Configurations.Add(new AumphurConfig());
            modelBuilder.Configurations.Add(new InsurerConfig());
            modelBuilder.Configurations.Add(new apiThirdpatyConfig());
            // AccountProfileConfig, CompanyConfig, RoleConfig, PermissionConfig,
            // RolePermissionConfig, RunningConfig and DepartmentConfig exist under both the Entity
            // and AccountEntity namespaces. Both sets are registered, so these names must stay
            // fully qualified to pick the intended one.
            modelBuilder.Configurations.Add(new MideFen.DataAccess.Entity.AccountProfileConfig());
            modelBuilder.Configurations.Add(new PolicyConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.Entity.CompanyConfig());
            modelBuilder.Configurations.Add(new CompanyTypeConfig());
            modelBuilder.Configurations.Add(new CarBrandConfig());
            modelBuilder.Configurations.Add(new CarColorConfig());
            modelBuilder.Configurations.Add(new CarModelConfig());
            modelBuilder.Configurations.Add(new CarTypeConfig());
            modelBuilder.Configurations.Add(new CarConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.Entity.RoleConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.Entity.PermissionConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.Entity.RolePermissionConfig());
            modelBuilder.Configurations.Add(new SubscribeInsurerConfig());
            modelBuilder.Configurations.Add(new CauseOfLossConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.Entity.RunningConfig());
            modelBuilder.Configurations.Add(new TaskConfig());
            modelBuilder.Configurations.Add(new TaskActionConfig());
            modelBuilder.Configurations.Add(new TaskProcessConfig());
            modelBuilder.Configurations.Add(new TaskPriorityConfig());
            modelBuilder.Configurations.Add(new TaskTypeConfig());
            modelBuilder.Configurations.Add(new TaskCommentConfig());
            modelBuilder.Configurations.Add(new NotifyTypeConfig());
            modelBuilder.Configurations.Add(new InspectionConfig());
            modelBuilder.Configurations.Add(new NaConfig());
            modelBuilder.Configurations.Add(new SubscribeCompanyConfig());
            modelBuilder.Configurations.Add(new TaskPictureConfig());
            modelBuilder.Configurations.Add(new PictureTypeConfig());
            modelBuilder.Configurations.Add(new ImportFileConfig());
            modelBuilder.Configurations.Add(new CarInfoConfig());
            modelBuilder.Configurations.Add(new AppSecretConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.Entity.DepartmentConfig());
            modelBuilder.Configurations.Add(new TaskProcessLogConfig());
            modelBuilder.Configurations.Add(new DeviceConfig());
            modelBuilder.Configurations.Add(new accThirdpatyConfig());
            modelBuilder.Configurations.Add(new BikeTransactionConfig());
            modelBuilder.Configurations.Add(new ILertULogConfig());
            modelBuilder.Configurations.Add(new ILertUServiceConfig());
            modelBuilder.Configurations.Add(new TaskReportConfig());
            modelBuilder.Configurations.Add(new ServiceRateConfig());
            modelBuilder.Configurations.Add(new PriceRateConfigConfig());
            modelBuilder.Configurations.Add(new TaskReasonConfig());
            modelBuilder.Configurations.Add(new PaymentHistoryConfig());
            modelBuilder.Configurations.Add(new DamageLevelConfig());
            modelBuilder.Configurations.Add(new PicturePartConfig());
            modelBuilder.Configurations.Add(new TrackingPointConfig());
            modelBuilder.Configurations.Add(new SpecialDayConfig());
            modelBuilder.Configurations.Add(new LogGoogleAPIConfig());
            modelBuilder.Configurations.Add(new MappingAPIConfig());
            modelBuilder.Configurations.Add(new RankingConfig());
            modelBuilder.Configurations.Add(new InsurerDepConfigConfig());
            modelBuilder.Configurations.Add(new ResultCaseConfig());
            modelBuilder.Configurations.Add(new LicenseCardTypeConfig());
            modelBuilder.Configurations.Add(new AccidentTypeConfig());
            modelBuilder.Configurations.Add(new WoundedTypeConfig());
            modelBuilder.Configurations.Add(new WoundedAccidentTypeConfig());
            modelBuilder.Configurations.Add(new CarDamageConfig());
            modelBuilder.Configurations.Add(new SurveyorChargeConfig());
            modelBuilder.Configurations.Add(new TaskDamageValueConfig());
            // These configurations come from the MySqlEntity namespace but are added to this same
            // model, so they use this context's SQL Server connection like every other entry here.
            modelBuilder.Configurations.Add(new MideFen.DataAccess.MySqlEntity.DamageChoiceConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.MySqlEntity.TRAdvertiseConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.MySqlEntity.TRAdvertisePersonSurveyConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.MySqlEntity.TRAdvertiseCarConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.MySqlEntity.MtRunningConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.MySqlEntity.EmployeeConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.MySqlEntity.PartnerConfig());
            modelBuilder.Configurations.Add(new SummaryOfCaseConfig());
            modelBuilder.Configurations.Add(new AccidentPlaceConfig());
            modelBuilder.Configurations.Add(new CarPartyConfig());
            modelBuilder.Configurations.Add(new WoundedConfig());
            modelBuilder.Configurations.Add(new PropertyDamageConfig());
            modelBuilder.Configurations.Add(new InsurerDepartmentConfig());
            modelBuilder.Configurations.Add(new InsurerSubDepartmentConfig());
            modelBuilder.Configurations.Add(new InsurerRateGroupConfig());
            modelBuilder.Configurations.Add(new InsurerRateConfig());
            modelBuilder.Configurations.Add(new SurveyorQRCodeLogConfig());
            modelBuilder.Configurations.Add(new SurveyorQRCodeTaskLogConfig());
            // Second set of account-side mappings, from the AccountEntity namespace, registered
            // next to the Entity versions of the same simple names further up.
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.AccountProfileConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.CompanyConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.CustomerConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.DepartmentConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.RoleConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.RolePermissionConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.PermissionConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.PriceGroupConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.PriceListConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.RunningConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.ServiceTypeConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.BillingConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.InvoiceConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.InvoiceDetailConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.InvoiceGroupConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.InvoiceCommentConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.ProcessLogConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.ProcessStatusConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.SurveyorPayConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.PayGroupConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.BankConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.SurveyorPaySummaryConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.AccountEntity.SendCSmileConfig());
            modelBuilder.Configurations.Add(new AnnouncementConfig());
            modelBuilder.Configurations.Add(new AnnouncementTypeConfig());
            // Mappings from the SurveyorPointEntity namespace, qualified in full like the account
            // set.
            modelBuilder.Configurations.Add(new MideFen.DataAccess.SurveyorPointEntity.EventListConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.SurveyorPointEntity.LevelOfMemberConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.SurveyorPointEntity.TaskRateConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.SurveyorPointEntity.TaskPointConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.SurveyorPointEntity.TaskEventListConfig());
            modelBuilder.Configurations.Add(new MideFen.DataAccess.SurveyorPointEntity.PointOfMonthConfig());
            modelBuilder.Configurations.Add(new LoginLogConfig());
            modelBuilder.Configurations.Add(new TemplateNaResultConfig());
            modelBuilder.Configurations.Add(new TaskTokenForConsumerConfig());
            modelBuilder.Configurations.Add(new AssignTokenConfig());
            modelBuilder.Configurations.Add(new AssignTokenDetailConfig());
            modelBuilder.Configurations.Add(new TitleNameConfig());
            modelBuilder.Configurations.Add(new RelationshipConfig());
            modelBuilder.Configurations.Add(new CarCapacitiesConfig());
            // Called last so the base implementation runs after all custom conventions and
            // configurations are in place.
            base.OnModelCreating(modelBuilder);
        }

        #region <<  Procedure  >>
        public DbRawSqlQuery<SurveyorDistance> Proc_GetSurveyor_Distance_Claim(Guid comId, float startingLatitude, float startingLongitude, int Distance, string depId, bool? isOutsource,string surveyorName,bool isAvailable)
        {
            // A C# float is inferred as SqlDbType.Real, so the coordinates reach the server with
            // single precision.
            var StartingLatitude = new SqlParameter("@StartingLatitude", startingLatitude);
            var StartingLongitude = new SqlParameter("@StartingLongitude", startingLongitude);
            // Distance is an int here, so @MaxDistance is sent as an integer.
            var MaxDistance = new SqlParameter("@MaxDistance", Distance);
            var ComId = new SqlParameter("@ComId", comId);
            // depId and surveyorName are passed as given, with no mapping of null or empty to
            // DBNull, unlike isOutsource below.
            var DepId = new SqlParameter("@DepId", depId);
            var SurveyorName = new SqlParameter("@SurveyorName", surveyorName);
            var isAvailableParam = new SqlParameter("@isAvailable", isAvailable);
            // Starts as SQL NULL so that a missing isOutsource means "no filter value" on the
            // server side. For example isOutsource = null sends NULL, and isOutsource = false
            // sends bit 0.
            SqlParameter isOutsourceParam = new SqlParameter("@isOutsource", DBNull.Value);
          
            // Only a set value replaces the NULL default; the SqlParameter built above is
            // discarded in that case.
            if (isOutsource.HasValue)
            {
                isOutsourceParam = new SqlParameter("@isOutsource", isOutsource.Value);
            }
            // The ninth item in the text-to-argument mapping is absent: eight placeholders, eight
            // SqlParameter objects, same order. Adding a parameter means changing the text, the
            // argument list and the procedure together.
            return this.Database.SqlQuery<SurveyorDistance>("Proc_GetSurveyor_Distance_Claim @StartingLatitude,@StartingLongitude,@MaxDistance,@ComId,@DepId,@isOutsource,@SurveyorName,@isAvailable", StartingLatitude, StartingLongitude, MaxDistance,ComId, DepId, isOutsourceParam, SurveyorName, isAvailableParam);

        }
       
        /// <summary>
        /// Same inputs and parameter handling as Proc_GetSurveyor_Distance_Claim, but calls
        /// Proc_GetSurveyor_Distance. Both map rows into SurveyorDistance, so the procedure's
        /// column names must match that type's properties.
        /// </summary>
        public DbRawSqlQuery<SurveyorDistance> Proc_GetSurveyor_Distance(Guid comId, float startingLatitude, float startingLongitude, int Distance,string depId, bool? isOutsource,string surveyorName,bool isAvailable)
        {
            var StartingLatitude = new SqlParameter("@StartingLatitude", startingLatitude);
            var StartingLongitude = new SqlParameter("@StartingLongitude", startingLongitude);
            var MaxDistance = new SqlParameter("@MaxDistance", Distance);
            var ComId = new SqlParameter("@ComId", comId);
            var DepId = new SqlParameter("@DepId", depId);
            var SurveyorName = new SqlParameter("@SurveyorName", surveyorName);
            var isAvailableParam = new SqlParameter("@isAvailable", isAvailable);
            // Defaults to SQL NULL, replaced only when isOutsource has a value.
            SqlParameter isOutsourceParam = new SqlParameter("@isOutsource",DBNull.Value);
            if (isOutsource.HasValue)
            {
                isOutsourceParam = new SqlParameter("@isOutsource", isOutsource.Value);
            }
            // Placeholders and arguments are in the same order as in the claim variant.
            return this.Database.SqlQuery<SurveyorDistance>("Proc_GetSurveyor_Distance @StartingLatitude,@StartingLongitude,@MaxDistance,@ComId,@DepId,@isOutsource,@SurveyorName,@isAvailable", StartingLatitude, StartingLongitude, MaxDistance,ComId,DepId,isOutsourceParam, SurveyorName, isAvailableParam);

        }
        public DbRawSqlQuery<SurveyorDistance> Proc_GetSurveyor_AutoAssign(Guid comId, float startingLatitude, float startingLongitude, double Distance, string depId, bool? isOutsource, string surveyorName, bool isAvailable)
        {
            var StartingLatitude = new SqlParameter("@StartingLatitude", startingLatitude);
            var StartingLongitude = new SqlParameter("@StartingLongitude", startingLongitude);
            var MaxDistance = new SqlParameter("@MaxDistance", Distance);
            var ComId = new SqlParameter("@ComId", comId);
            var DepId = new SqlParameter("@DepId", depId);
            var SurveyorName = new SqlParameter("@SurveyorName", surveyorName);
            var isAvailableParam = new SqlParameter("@isAvailable", isAvailable);
            // NULL unless isOutsource carries a value.
            SqlParameter isOutsourceParam = new SqlParameter("@isOutsource", DBNull.Value);
            if (isOutsource.HasValue)
            {
                isOutsourceParam = new SqlParameter("@isOutsource", isOutsource.Value);
            }
            // Runs Proc_GetSurveyor_AutoAssign with the same eight positional values as the other
            // surveyor searches.
            return this.Database.SqlQuery<SurveyorDistance>("Proc_GetSurveyor_AutoAssign @StartingLatitude,@StartingLongitude,@MaxDistance,@ComId,@DepId,@isOutsource,@SurveyorName,@isAvailable", StartingLatitude, StartingLongitude, MaxDistance, ComId, DepId, isOutsourceParam, SurveyorName, isAvailableParam);

        }
        /// <summary>
        /// Takes only a start point and a DateTime; startDate is inferred as SqlDbType.DateTime. No
        /// company or department filter is passed to this procedure.
        /// </summary>
        public DbRawSqlQuery<TaskBroadcastDistance> Proc_GetTaskBroadcast_Distance(float startingLatitude, float startingLongitude, DateTime startDate)
        {
            var StartingLatitude = new SqlParameter("@StartingLatitude", startingLatitude);
            var StartingLongitude = new SqlParameter("@StartingLongitude", startingLongitude);
            var StartDate = new SqlParameter("@StartDate", startDate);
            // Results are mapped into TaskBroadcastDistance rather than SurveyorDistance.
            return this.Database.SqlQuery<TaskBroadcastDistance>("Proc_GetTaskBroadcast_Distance @StartingLatitude,@StartingLongitude,@StartDate", StartingLatitude, StartingLongitude, StartDate);

        }
        public DbRawSqlQuery<SurveyorDistance> Proc_GetSurveyor_DistanceInsurerFromAplus(Guid comId, float startingLatitude, float startingLongitude, int Distance, string depId, bool? isOutsource, string surveyorName)
        {
            var StartingLatitude = new SqlParameter("@StartingLatitude", startingLatitude);
            var StartingLongitude = new SqlParameter("@StartingLongitude", startingLongitude);
            var MaxDistance = new SqlParameter("@MaxDistance", Distance);
            var ComId = new SqlParameter("@ComId", comId);
            var DepId = new SqlParameter("@DepId", depId);
            var SurveyorName = new SqlParameter("@SurveyorName", surveyorName);
            // NULL unless isOutsource has a value.
            SqlParameter isOutsourceParam = new SqlParameter("@isOutsource", DBNull.Value);
            if (isOutsource.HasValue)
            {
                isOutsourceParam = new SqlParameter("@isOutsource", isOutsource.Value);
            }
            // The placeholder list ends at @SurveyorName; the procedure must not require an eighth
            // parameter.
            return this.Database.SqlQuery<SurveyorDistance>("Proc_GetSurveyor_DistanceInsurerFromAplus @StartingLatitude,@StartingLongitude,@MaxDistance,@ComId,@DepId,@isOutsource,@SurveyorName", StartingLatitude, StartingLongitude, MaxDistance, ComId, DepId, isOutsourceParam, SurveyorName);

        }
        /// <summary>
        /// Passes only the two coordinates and maps the result into SurveyorDistance.
        /// </summary>
        public DbRawSqlQuery<SurveyorDistance> Proc_GetSurveyor_Online( float startingLatitude, float startingLongitude)
        {
            var StartingLatitude = new SqlParameter("@StartingLatitude", startingLatitude);
            var StartingLongitude = new SqlParameter("@StartingLongitude", startingLongitude);

            return this.Database.SqlQuery<SurveyorDistance>("Proc_GetSurveyor_Online @StartingLatitude,@StartingLongitude", StartingLatitude, StartingLongitude);

        }
        #endregion
        #region <<  Tasks  >>
        /// <summary>
        /// Fetches tasks for one account. The process ids travel as a single table-valued parameter
        /// of the server type dbo.IntList instead of many scalars, and a missing last-sync time
        /// becomes SQL NULL.
        /// </summary>
        public System.Data.Entity.Infrastructure.DbRawSqlQuery<SurveyorTasks> Proc_GetTasks_Surveyor(string AccId, string TaskTypeId, int[] TaskProcessId, float Latitude, float Longitude, DateTime? LastSyncedDateTime)
        {
            // Copies the array into an IdList one element at a time; a null TaskProcessId throws
            // NullReferenceException in the foreach, while an empty array gives an IdList with no
            // entries.
            IdList ids = new IdList();
            foreach (var id in TaskProcessId)
            {
                ids.Add(id);
            }

            // new Guid throws FormatException when AccId is not a GUID and ArgumentNullException
            // when it is null, before any database call.
            var acc_id = new System.Data.SqlClient.SqlParameter("@acc_id", new Guid(AccId));
            // Sent as the raw string, with no null handling.
            var task_type_id = new System.Data.SqlClient.SqlParameter("@task_type_id", TaskTypeId);
            // SqlDbType.Structured marks a table-valued parameter. SqlClient accepts only a
            // DataTable, a DbDataReader or an IEnumerable<SqlDataRecord> as its value, and
            // TypeName must name a user-defined table type that exists on the server.
            var task_process_id = new System.Data.SqlClient.SqlParameter("@task_process_id",System.Data.SqlDbType.Structured) {
                Value = ids ,
                TypeName= "dbo.IntList"
            };
            var lat = new System.Data.SqlClient.SqlParameter("@lat", Latitude);
            var lng = new System.Data.SqlClient.SqlParameter("@lng", Longitude);
            // Declared without a value so both branches below must assign it before use.
            SqlParameter lastSyncedDateTime;
            if (LastSyncedDateTime != null)
            {
                // The nullable DateTime is boxed with its value, so it is sent as a DateTime.
                lastSyncedDateTime = new System.Data.SqlClient.SqlParameter("@lastSyncedDateTime", LastSyncedDateTime);
            }
            else
            {
                // A null last-sync time is sent as SQL NULL.
                lastSyncedDateTime = new System.Data.SqlClient.SqlParameter("@lastSyncedDateTime", System.DBNull.Value);
            }

            // base.Database and this.Database are the same object; the six placeholders match the
            // six arguments in order.
            return base.Database.SqlQuery<SurveyorTasks>("Proc_GetTasks_Surveyor @acc_id,@task_type_id,@task_process_id,@lat,@lng,@lastSyncedDateTime", acc_id, task_type_id, task_process_id, lat, lng, lastSyncedDateTime);
        }
        /// <summary>
        /// Same GUID parsing rules as Proc_GetTasks_Surveyor: a malformed or null AccId throws
        /// before the query is built.
        /// </summary>
        public System.Data.Entity.Infrastructure.DbRawSqlQuery<SurveyorTasks> Proc_GetTask_History(string AccId)
        {
            var acc_id = new System.Data.SqlClient.SqlParameter("@acc_id", new Guid(AccId));
            return base.Database.SqlQuery<SurveyorTasks>("Proc_GetTask_History @acc_id", acc_id);
        }
        #endregion
        /// <summary>
        /// Runs Proc_GetPayment with every filter as text. Missing filters become empty strings,
        /// not NULL, and the dates are reformatted from day/month/year input into year-month-day
        /// strings.
        /// </summary>
        public System.Data.Entity.Infrastructure.DbRawSqlQuery<Payment> Proc_GetPayment(string NameSearch,string DevId,string StartDate,string EndDate,string ComId)
        {
            // Both start as default(DateTime), that is DateTime.MinValue, and stay so unless both
            // date strings are present.
            var startDate = new DateTime(); var endDate = new DateTime();
            // Dates are parsed only when both are given. If only one is given, neither is parsed,
            // and that one is later formatted from DateTime.MinValue, so the procedure receives
            // "0001-01-01" or "0001-01-01 00:00" instead of the caller's value.
            if(!string.IsNullOrEmpty(StartDate) && !string.IsNullOrEmpty(EndDate))
            {
                // ParseExact throws FormatException unless the text matches dd/MM/yyyy exactly,
                // with two-digit day and month. Parsing here and the ToString calls below both use
                // the current culture and its calendar.
                startDate = DateTime.ParseExact(StartDate, "dd/MM/yyyy", System.Globalization.CultureInfo.CurrentCulture);
                // Appending " 23:59" makes the end bound the last minute of the given day, so
                // tasks from the whole end day fall inside the range.
                endDate = DateTime.ParseExact(EndDate + " 23:59", "dd/MM/yyyy HH:mm", System.Globalization.CultureInfo.CurrentCulture);
            }
         
            // Null or empty name, department and company filters become "" rather than DBNull, so
            // the procedure must treat an empty string as "no filter".
            var name_search = new System.Data.SqlClient.SqlParameter("@name_search", (string.IsNullOrEmpty(NameSearch)?"":NameSearch));
            var dev_id = new System.Data.SqlClient.SqlParameter("@dev_id", (string.IsNullOrEmpty(DevId) ? "" : DevId));
            // The date is sent as text such as yyyy-MM-dd, not as a DateTime parameter; an empty
            // StartDate sends "".
            var start_date = new System.Data.SqlClient.SqlParameter("@start_date", (string.IsNullOrEmpty(StartDate) ? "" : startDate.ToString("yyyy-MM-dd")));
            // The end bound keeps its time part, yyyy-MM-dd HH:mm, which after the step above ends
            // in 23:59.
            var end_date = new System.Data.SqlClient.SqlParameter("@end_date", (string.IsNullOrEmpty(EndDate) ? "" : endDate.ToString("yyyy-MM-dd HH:mm")));
            var com_id = new System.Data.SqlClient.SqlParameter("@com_id", (string.IsNullOrEmpty(ComId) ? "" : ComId));

            // Five placeholders, five arguments, same order.
            return base.Database.SqlQuery<Payment>("Proc_GetPayment @name_search,@dev_id,@start_date,@end_date,@com_id", name_search,dev_id,start_date, end_date,com_id);
        }

        /// <summary>
        /// Null ids become SQL NULL, while empty strings are sent as empty strings. The date
        /// strings pass through unchanged.
        /// </summary>
        public DbRawSqlQuery<TaskReport> Proc_GetTaskDetailReport(string insurerId, string taskTypeId, string taskProcessId, string startDate, string endDate)
        {
            // Declared as object because Database.SqlQuery takes its parameters as params
            // object[]; the conditional needs the (object) cast so both branches have one type.
            object insurerParm = new SqlParameter("@insurerId", (insurerId == null) ? System.DBNull.Value : (object)insurerId);
            object taskTypeParm = new SqlParameter("@taskTypeId", (taskTypeId == null) ? System.DBNull.Value : (object)taskTypeId);
            object taskProcessParm = new SqlParameter("@taskProcessId", (taskProcessId == null) ? System.DBNull.Value : (object)taskProcessId);
            var start_date = new System.Data.SqlClient.SqlParameter("@startDate", startDate);
            var end_date = new System.Data.SqlClient.SqlParameter("@endDate", endDate);
            // The date strings are sent as nvarchar; any conversion to a date happens on the
            // server.
            return base.Database.SqlQuery<TaskReport>("Proc_GetTaskDetailReport @insurerId,@taskTypeId,@taskProcessId,@startDate,@endDate", insurerParm, taskTypeParm, taskProcessParm, start_date, end_date);
        }
        #region ของใหม่ แก้ให้ใเชมา
        /// <summary>
        /// ExecuteSqlCommand runs immediately and returns the affected row count, which is
        /// discarded here. The command takes no parameters.
        /// </summary>
        public void Proc_Notify_CustomerTel()
        {
            try
            {
                base.Database.ExecuteSqlCommand("EXEC Proc_Notify_CustomerTel");
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Same shape as Proc_Notify_CustomerTel, for Proc_Notify_ReviewPicture: runs at once, no
        /// parameters, result count ignored.
        /// </summary>
        public void Proc_Notify_ReviewPicture()
        {
            try
            {
                base.Database.ExecuteSqlCommand("EXEC Proc_Notify_ReviewPicture");
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Runs Proc_Notify_SurveyorLost immediately with no parameters.
        /// </summary>
        public void Proc_Notify_SurveyorLost()
        {
            try
            {
                base.Database.ExecuteSqlCommand("EXEC Proc_Notify_SurveyorLost");
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Runs Proc_Notify_SurveyorNoResponse immediately with no parameters.
        /// </summary>
        public void Proc_Notify_SurveyorNoResponse()
        {
            try
            {
                base.Database.ExecuteSqlCommand("EXEC Proc_Notify_SurveyorNoResponse");
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Runs Proc_Notify_SurveyorNoStartJob immediately with no parameters.
        /// </summary>
        public void Proc_Notify_SurveyorNoStartJob()
        {
            try
            {
                base.Database.ExecuteSqlCommand("EXEC Proc_Notify_SurveyorNoStartJob");
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Building the query here does not contact the database; errors from the procedure appear
        /// only when the caller enumerates the result, outside this try block.
        /// </summary>
        public DbRawSqlQuery<TaskInspectionReport> Proc_Report_GetTask_Inspection(string insurerId, string taskProcessId, string startDate, string endDate, string taskId)
        {
            try
            {
                object insurerParm = new SqlParameter("@insurerId", (insurerId == null) ? System.DBNull.Value : (object)insurerId);
                object taskProcessParm = new SqlParameter("@taskProcessId", (taskProcessId == null) ? System.DBNull.Value : (object)taskProcessId);
                // taskId is the last argument in the command text even though it is built before
                // the dates, so the procedure's fifth parameter receives it.
                object taskIdParm = new SqlParameter("@taskId", (taskId == null) ? System.DBNull.Value : (object)taskId);
                var startDateParm = new System.Data.SqlClient.SqlParameter("@startDate", startDate);
                var endDateParm = new System.Data.SqlClient.SqlParameter("@endDate", endDate);
                // Order in the text is insurer, process, start, end, task, and the argument list
                // follows that order rather than the order the variables were created.
                return base.Database.SqlQuery<TaskInspectionReport>("Proc_Report_GetTask_Inspection @insurerId,@taskProcessId,@startDate,@endDate,@taskId",
                                                                     insurerParm, taskProcessParm, startDateParm, endDateParm, taskIdParm);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Two GUID filters use Guid.Empty as "not given": Guid.Empty becomes SQL NULL, and any
        /// other value is sent as a uniqueidentifier.
        /// </summary>
        public DbRawSqlQuery<InsPaymentReport> Proc_Report_InsurancePayment(string insurerId, Guid comId, string depId, Guid assignAccId, string startDate, string endDate)
        {
            try
            {
                object insurerParm = new SqlParameter("@insurerId", (insurerId == null) ? System.DBNull.Value : (object)insurerId);
                // For example comId = Guid.Empty sends NULL, and a real company GUID is sent
                // unchanged.
                object comIdParm = new SqlParameter("@comId", comId == Guid.Empty ? DBNull.Value : (object)comId);
                object depIdParam = new SqlParameter("@depId", (depId == null) ? System.DBNull.Value : (object)depId);
                // The assigned account is exposed to the procedure as @accId, not under the
                // argument's name.
                object assignAccIdParm = new SqlParameter("@accId", assignAccId == Guid.Empty ? DBNull.Value : (object)assignAccId);
                var startDateParm = new System.Data.SqlClient.SqlParameter("@startDate", startDate);
                var endDateParm = new System.Data.SqlClient.SqlParameter("@endDate", endDate);
                // Six placeholders in the order insurer, company, department, account, start, end.
                return base.Database.SqlQuery<InsPaymentReport>("Proc_Report_InsurancePayment @insurerId,@comId,@depId,@accId,@startDate,@endDate",
                                                                     insurerParm, comIdParm, depIdParam, assignAccIdParm, startDateParm, endDateParm);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Insurer id null becomes NULL; both dates are sent as given strings.
        /// </summary>
        public DbRawSqlQuery<InsCountTaskReport> Proc_Report_GetCountTask_Inspection(string insurerId, string startDate, string endDate)
        {
            try
            {
                object insurerParm = new SqlParameter("@insurerId", (insurerId == null) ? System.DBNull.Value : (object)insurerId);
                var startDateParm = new System.Data.SqlClient.SqlParameter("@startDate", startDate);
                var endDateParm = new System.Data.SqlClient.SqlParameter("@endDate", endDate);
                return base.Database.SqlQuery<InsCountTaskReport>("Proc_Report_GetCountTask_Inspection @insurerId,@startDate,@endDate",
                                                                     insurerParm, startDateParm, endDateParm);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Uses the same parameter shape and result type, InsCountTaskReport, as the count report,
        /// so both procedures must return columns that fit that type.
        /// </summary>
        public DbRawSqlQuery<InsCountTaskReport> Proc_Report_GetSumAmountTask_Inspection(string insurerId, string startDate, string endDate)
        {
            try
            {
                object insurerParm = new SqlParameter("@insurerId", (insurerId == null) ? System.DBNull.Value : (object)insurerId);
                var startDateParm = new System.Data.SqlClient.SqlParameter("@startDate", startDate);
                var endDateParm = new System.Data.SqlClient.SqlParameter("@endDate", endDate);
                return base.Database.SqlQuery<InsCountTaskReport>("Proc_Report_GetSumAmountTask_Inspection @insurerId,@startDate,@endDate",
                                                                     insurerParm, startDateParm, endDateParm);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Passes searchType as the only parameter; the procedure decides how its values are
        /// interpreted.
        /// </summary>
        public DbRawSqlQuery<DashboardReportTasks> Proc_ReportDashboard(string searchType)
        {
            try
            {
                
                var searchTypeParm = new System.Data.SqlClient.SqlParameter("@searchType", searchType);
                return base.Database.SqlQuery<DashboardReportTasks>("Proc_ReportDashboard @searchType", searchTypeParm
                                                                     );
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Same single-parameter pattern as Proc_ReportDashboard, mapped into DashboradJobProvice.
        /// </summary>
        public DbRawSqlQuery<DashboradJobProvice> Proc_ReportDashboard_JobProvice(string searchType)
        {
            try
            {

                var searchTypeParm = new System.Data.SqlClient.SqlParameter("@searchType", searchType);
                return base.Database.SqlQuery<DashboradJobProvice>("Proc_ReportDashboard_JobProvice @searchType", searchTypeParm
                                                                     );
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Calls the procedure with no parameters at all.
        /// </summary>
        public DbRawSqlQuery<MapReportSurveyor> Proc_ReportSurveyor_Provice()
        {
            try
            {

      
                return base.Database.SqlQuery<MapReportSurveyor>("Proc_ReportSurveyor_Provice"
                                                                     );
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Single searchType parameter, mapped into DashboradSurveyor.
        /// </summary>
        public DbRawSqlQuery<DashboradSurveyor> Proc_ReportDashboard_Surveyor(string searchType)
        {
            try
            {

                var searchTypeParm = new System.Data.SqlClient.SqlParameter("@searchType", searchType);
                return base.Database.SqlQuery<DashboradSurveyor>("Proc_ReportDashboard_Surveyor @searchType", searchTypeParm
                                                                     );
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// taskProcessParm is created after the date parameters but placed second in the call,
        /// matching the placeholder order insurer, process, start, end.
        /// </summary>
        public DbRawSqlQuery<InsTaskIncomeReport> Proc_Report_GetTask_Inspection_Income(string insurerId, string taskProcessId, string startDate, string endDate)
        {
            try
            {
                object insurerParm = new SqlParameter("@insurerId", (insurerId == null) ? System.DBNull.Value : (object)insurerId);
                var startDateParm = new System.Data.SqlClient.SqlParameter("@startDate", startDate);
                var endDateParm = new System.Data.SqlClient.SqlParameter("@endDate", endDate);
                // Null process id becomes SQL NULL.
                object taskProcessParm = new SqlParameter("@taskProcessId", (taskProcessId == null) ? System.DBNull.Value : (object)taskProcessId);
                return base.Database.SqlQuery<InsTaskIncomeReport>("Proc_Report_GetTask_Inspection_Income @insurerId,@taskProcessId,@startDate,@endDate",
                                                                     insurerParm, taskProcessParm, startDateParm, endDateParm);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Three parameters: insurer (null becomes NULL) and the two date strings.
        /// </summary>
        public DbRawSqlQuery<InsTaskApproveReport> Proc_Report_GetTask_Inspection_Approve(string insurerId, string startDate, string endDate)
        {
            try
            {
                object insurerParm = new SqlParameter("@insurerId", (insurerId == null) ? System.DBNull.Value : (object)insurerId);
                var startDateParm = new System.Data.SqlClient.SqlParameter("@startDate", startDate);
                var endDateParm = new System.Data.SqlClient.SqlParameter("@endDate", endDate);
                return base.Database.SqlQuery<InsTaskApproveReport>("Proc_Report_GetTask_Inspection_Approve @insurerId,@startDate,@endDate",
                                                                     insurerParm, startDateParm, endDateParm);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Same parameter order trick as the income report: the process id is built last but sent
        /// second.
        /// </summary>
        public DbRawSqlQuery<InsTaskContactedCustomerReport> Proc_Report_GetTask_ContactedCustomer(string insurerId, string taskProcessId, string startDate, string endDate)
        {
            try
            {
                object insurerParm = new SqlParameter("@insurerId", (insurerId == null) ? System.DBNull.Value : (object)insurerId);
                var startDateParm = new System.Data.SqlClient.SqlParameter("@startDate", startDate);
                var endDateParm = new System.Data.SqlClient.SqlParameter("@endDate", endDate);
                object taskProcessParm = new SqlParameter("@taskProcessId", (taskProcessId == null) ? System.DBNull.Value : (object)taskProcessId);
                return base.Database.SqlQuery<InsTaskContactedCustomerReport>("Proc_Report_GetTask_ContactedCustomer @insurerId,@taskProcessId,@startDate,@endDate",
                                                                     insurerParm, taskProcessParm, startDateParm, endDateParm);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Defaults the survey id and claim type to the string "0" when null, so the procedure
        /// receives "0" rather than NULL. role_id and the dates are sent as given.
        /// </summary>
        public DbRawSqlQuery<PaySurveyor> Proc_GetSurveyor_Pay(string role_id, string start_date, string end_date, string sur_id, string claim_type)
        {
            if (sur_id == null) { sur_id = "0"; }
            if (claim_type == null) { claim_type = "0"; }
            var roleIdParm = new System.Data.SqlClient.SqlParameter("@role_id", role_id);
            var startDateParm = new System.Data.SqlClient.SqlParameter("@start_date", start_date);
            var endDateParm = new System.Data.SqlClient.SqlParameter("@end_date", end_date);
            var surIdParm = new System.Data.SqlClient.SqlParameter("@sur_id", sur_id);
            var claimTypeParm = new System.Data.SqlClient.SqlParameter("@claim_type", claim_type);
            // The procedure called is Proc_GetSurveyPayList, whose name differs from this method's
            // name.
            return base.Database.SqlQuery<PaySurveyor>("Proc_GetSurveyPayList @role_id,@start_date,@end_date,@sur_id,@claim_type",
                                                                 roleIdParm, startDateParm, endDateParm, surIdParm, claimTypeParm);
        }

        #endregion
        #region ของใหม่ แก้ให้ใเชมา
        /// <summary>
        /// Company and department treat both null and "0" as "no filter"; level-of-member treats
        /// only null that way. Company and department come first in the procedure's parameter
        /// order.
        /// </summary>
        public DbRawSqlQuery<MideFen.DataAccess.SurveyorPointObject.PointOfMonthReport> Proc_Report_SurveyorPoint(string startDate, string endDate, string comId, string depId, string levelOfmemberId, string levelType)
        {
            try
            {
                var StartDate = new System.Data.SqlClient.SqlParameter("@StartDate", startDate);
                var EndDate = new System.Data.SqlClient.SqlParameter("@EndDate", endDate);
                var levelTypeParm = new System.Data.SqlClient.SqlParameter("@LevelType", levelType);
                // For example comId "0" or null sends NULL, while any other string, including "",
                // is sent as that string.
                object comIdParm = new SqlParameter("@ComId", (comId == "0" || comId == null) ? System.DBNull.Value : (object)comId);
                object depIdParam = new SqlParameter("@DepId", (depId == "0" || depId == null) ? System.DBNull.Value : (object)depId);
                // Here "0" is not special: it is sent as the text "0".
                object levelOfMemberIdParam = new SqlParameter("@LevelOfMemberID", (levelOfmemberId == null) ? System.DBNull.Value : (object)levelOfmemberId);
                // Order is ComId, DepId, StartDate, EndDate, LevelOfMemberID, LevelType, which
                // differs from the method's argument order.
                return base.Database.SqlQuery<MideFen.DataAccess.SurveyorPointObject.PointOfMonthReport>("Proc_Report_SurveyorPoint @ComId,@DepId,@StartDate,@EndDate,@LevelOfMemberID,@LevelType",
                                                                        comIdParm, depIdParam, StartDate, EndDate, levelOfMemberIdParam, levelTypeParm);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        /// <summary>
        /// Parses the day/month/year inputs like Proc_GetPayment, but sends them as DateTime
        /// parameters rather than text. Customer and task type use null or "0" as "no filter".
        /// </summary>
        public DbRawSqlQuery<MideFen.DataAccess.AccountObject.GroupAdjustmentModel> Proc_Group_Adjustments(string startDate, string endDate, string cusId, string taskTypeId)
        {
            try
            {
                // Both stay DateTime.MinValue unless both strings are present, and that value is
                // then what the DateTime parameters carry.
                var startDt = new DateTime();
                var endDt = new DateTime();

                if (!string.IsNullOrEmpty(startDate) && !string.IsNullOrEmpty(endDate))
                {
                    startDt = DateTime.ParseExact(startDate, "dd/MM/yyyy", System.Globalization.CultureInfo.CurrentCulture);
                    // " 23:59" extends the end bound to the last minute of the given day; a text
                    // not matching the format throws FormatException.
                    endDt = DateTime.ParseExact(endDate + " 23:59", "dd/MM/yyyy HH:mm", System.Globalization.CultureInfo.CurrentCulture);
                }
                // A DateTime value is inferred as SqlDbType.DateTime.
                var start_date = new System.Data.SqlClient.SqlParameter("@startDate", startDt);
                var end_date = new System.Data.SqlClient.SqlParameter("@endDate", endDt);
                // null or "0" sends NULL, any other id is sent as text.
                object cusIdParm = new SqlParameter("@cusId", (cusId == "0" || cusId == null) ? System.DBNull.Value : (object)cusId);
                object taskTypeIdParam = new SqlParameter("@taskTypeId", (taskTypeId == "0" || taskTypeId == null) ? System.DBNull.Value : (object)taskTypeId);
   
                // The bracketed procedure name runs the same procedure as the plain name;
                // placeholders are ordered customer, task type, start, end.
                return base.Database.SqlQuery<MideFen.DataAccess.AccountObject.GroupAdjustmentModel>("[Proc_GetGroupAdjustment] @cusId,@taskTypeId,@startDate,@endDate",
                                                                        cusIdParm, taskTypeIdParam, start_date, end_date);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region ของใหม่ เพิ่มเติม
        /// <summary>
        /// Builds a per-surveyor summary from TaskProcessLog rows with process id 1007 for accounts
        /// of one company. It counts distinct tasks and sums bike-transaction distance and price,
        /// grouped by name, role, task type and department.
        /// </summary>
        public DbRawSqlQuery<DashboardSurveyorReportModel> GetDashboardSurveyorReport(Guid comId,string insId ,string startDate,string endDate)
        {
            // The BikeTransaction join keeps only rows with status 200 and owner 'sur'; ISNULL
            // turns unmatched joins into 0. When @ins_id is '', the CASE compares t.ins_id with
            // itself, which matches every task whose ins_id is not NULL.
            string query = @"select
                a.first_name FirstName,a.last_name LastName,r.role_name RoleName,count(distinct t.task_id) TaskTotal,sum(ISNULL(b.distance, 0 )) Distance,sum(ISNULL(price, 0 )) Price,t.task_type_id TaskTypeId,d.dep_name DepName
                from TaskProcessLog tpl
                left join task t on tpl.task_id = t.task_id
                left join AccountProfile a on t.assign_acc_id = a.acc_id
                left join Department d on a.dev_id = d.dep_id
                left join BikeTransaction b on t.task_id = b.task_id and b.status = 200 and transaction_owner = 'sur'
                left join Role r on a.role_id = r.role_id
                where tpl.task_process_id in (1007)
                and tpl.acc_id in (select acc_id from accountprofile where com_id = @com_id)
                and  t.ins_id = (CASE WHEN @ins_id = '' then t.ins_id else @ins_id end)
                and tpl.create_date between @start_date and @end_date
                group by a.first_name,a.last_name,r.role_name,t.task_type_id,d.dep_name";
        
            // Inline SQL refers to parameters by name, so here the SqlParameter names, given
            // without the @ prefix that SqlClient adds, must match the placeholders, and argument
            // order does not matter.
            return base.Database.SqlQuery<DashboardSurveyorReportModel>(query, new SqlParameter("ins_id", insId), new SqlParameter("start_date", startDate), new SqlParameter("end_date", endDate), new SqlParameter("com_id", comId));
        }
        /// <summary>
        /// Returns one row per matching TaskProcessLog entry with ids 1001, 1007 or 1011, so a task
        /// with several such log rows, or several CarInfo rows, appears more than once.
        /// </summary>
        public DbRawSqlQuery<DashboardTaskReportModel> GetDashboardTaskReport(Guid comId,string insId, string startDate,string endDate)
        {
            // All joins are left joins, so a log row whose task has no car or insurer still
            // appears with NULL in those columns.
            string query = @"select t.task_id TaskId,c.car_regis CarRegis,t.schedule_plance SchedulePlance,a.first_name FirstName,
                a.last_name LastName,i.Ins_name InsName,t.create_date CreateDate,t.task_type_id TaskTypeId
                ,tpl.create_date TaskProcessCreateDate,tpl.task_process_id TaskProcessId
                from TaskProcessLog tpl
                left join task t on tpl.task_id = t.task_id
                left join CarInfo c on t.task_id = c.task_id
                left join AccountProfile a on t.assign_acc_id = a.acc_id
                left join Insurer i on t.ins_id = i.Ins_id
                where tpl.task_process_id in (1001,1007,1011)
                and tpl.acc_id in (select acc_id from accountprofile where com_id = @com_id)
                and  t.ins_id = (CASE WHEN @ins_id = '' then t.ins_id else @ins_id end)
                and tpl.create_date between @start_date and @end_date ";

            // Date strings are compared with tpl.create_date after implicit conversion on the
            // server; "between" includes both ends.
            return base.Database.SqlQuery<DashboardTaskReportModel>(query, new SqlParameter("ins_id", insId), new SqlParameter("start_date", startDate), new SqlParameter("end_date", endDate), new SqlParameter("com_id", comId));
        }
        /// <summary>
        /// Lists tasks by creation day. Both sides are converted to date, so the time of day is
        /// ignored and the range includes every task created on the start and end days.
        /// </summary>
        public DbRawSqlQuery<CEOTaskDashboardReport> GetCEOTaskDashboardReport(DateTime startDate,DateTime endDate)
        {
            // One task id, 'IN0066', is excluded from the results by a fixed literal in the query.
            string query = @"select t.task_id TaskId,
                                t.task_type_id TaskTypeId,
                                t.ins_id InsId,
                                t.create_date CreateDate,
                                t.update_date UpdateDate
            from task t
            where convert(date,t.create_date) between convert(date, @start_date) and convert(date, @end_date) AND T.ins_id <>'IN0066'";
                                
            // Takes DateTime arguments, so the parameters are typed as DateTime rather than text.
            return base.Database.SqlQuery<CEOTaskDashboardReport>(query, new SqlParameter("start_date", startDate), new SqlParameter("end_date", endDate));
        }        
        /// <summary>
        /// Produces one row per calendar day of log entries. For each of the task types 'ins',
        /// 'dry' and 'frs' it counts log rows with process ids 1007, 1011 and 1001 into separate
        /// columns, plus distinct assigned accounts on 1007 rows.
        /// </summary>
        public DbRawSqlQuery<DashboardReportModel> GetDashboardReport(Guid comId,string insId, string startDate,string endDate)
        {            
            // Example: a day with two 1007 rows for 'ins' tasks both assigned to the same account,
            // and one 1011 row for a 'dry' task, gives ApprovedINS 2, SurveyorINS 1, CancelledDRY
            // 1 and zeros elsewhere. Task types outside the three named ones are counted in no
            // column.
            string query = @"select CAST(tpl.create_date AS DATE) CreateDate,
            sum(case when tpl.task_process_id = '1007' and t.task_type_id = 'ins' then 1 else 0 end ) as ApprovedINS,
            sum(case when tpl.task_process_id = '1011' and t.task_type_id = 'ins' then 1 else 0 end ) as CancelledINS,
            sum(case when tpl.task_process_id = '1001' and t.task_type_id = 'ins' then 1 else 0 end ) as AlltaskINS,
            sum(case when tpl.task_process_id = '1007' and t.task_type_id = 'dry' then 1 else 0 end ) as ApprovedDRY,
            sum(case when tpl.task_process_id = '1011' and t.task_type_id = 'dry' then 1 else 0 end ) as CancelledDRY,
            sum(case when tpl.task_process_id = '1001' and t.task_type_id = 'dry' then 1 else 0 end ) as AlltaskDRY,
            sum(case when tpl.task_process_id = '1007' and t.task_type_id = 'frs' then 1 else 0 end ) as ApprovedFRS,
            sum(case when tpl.task_process_id = '1011' and t.task_type_id = 'frs' then 1 else 0 end ) as CancelledFRS,
            sum(case when tpl.task_process_id = '1001' and t.task_type_id = 'frs' then 1 else 0 end ) as AlltaskFRS,
            count(distinct (case when t.task_type_id = 'ins' and tpl.task_process_id = '1007' then t.assign_acc_id end)) SurveyorINS,
            count(distinct (case when t.task_type_id = 'dry' and tpl.task_process_id = '1007' then t.assign_acc_id end)) SurveyorDRY,
            count(distinct (case when t.task_type_id = 'frs' and tpl.task_process_id = '1007' then t.assign_acc_id end)) SurveyorFRS
            from TaskProcessLog tpl
            left join task t on tpl.task_id = t.task_id
            where tpl.task_process_id in (1001,1007,1011)
            and tpl.acc_id in (select acc_id from accountprofile where com_id = @com_id)
            and  t.ins_id = (CASE WHEN @ins_id = '' then t.ins_id else @ins_id end)
            and tpl.create_date between @start_date and @end_date
            group by CAST(tpl.create_date AS DATE)";
            // Same four named parameters as the other dashboard queries; an empty insId matches
            // all insurers.
            return base.Database.SqlQuery<DashboardReportModel>(query, new SqlParameter("ins_id", insId), new SqlParameter("start_date", startDate), new SqlParameter("end_date", endDate), new SqlParameter("com_id", comId));
        }
        /// <summary>
        /// Runs the procedure with no parameters and maps its rows into CEODashboardReportModel.
        /// </summary>
        public DbRawSqlQuery<CEODashboardReportModel> GetCEODashboardReportAll()
        {
            return base.Database.SqlQuery<CEODashboardReportModel>("Proc_CEODashboardReportAll");
        }
               
        //หน้า Report
        public DbRawSqlQuery<SurveyorOnline> GetSurveyorOnlineReport(string startDate, string endDate,string depId,Guid comId)
        {
            // Sums online minutes per account from Online_Log and joins each account's task count
            // by schedule date. Results are limited to one company's accounts in roles 4, 103 and
            // 109, excluding first names containing "training". The department filter is added
            // only when depId is given.
            string querydepid = "";
            if (!string.IsNullOrEmpty(depId))
            {
                // Appended text begins with a space so it joins onto the role list cleanly.
                querydepid = " and D.dep_id = @deptid ";
            }
            // Example: an account with two Online_Log rows of 30 and 45 minutes in range gets
            // TimeOnline 75; with no tasks in range, assign_acc_id falls back to its own id and
            // Tasks to 0. The inner join to Department drops accounts whose dev_id has no matching
            // department, and "not like" drops rows whose first name is NULL.
            string query = @" SELECT tb1.acc_id as AccId ,isnull(A.first_name,'') +' ' + isnull(A.last_name,'') As Fullname,D.dep_name as DeptName,A.dev_id as DeptId ,tb1.time_online as TimeOnline ,isnull(tb2.assign_acc_id,tb1.acc_id) as assign_acc_id,isnull(tb2.tasks,0 )as Tasks
                                                    FROM
	                                                    (select O.acc_id,  sum(DATEDIFF(minute,start_date,end_date) )   as time_online
		                                                    from [dbo].[Online_Log] O
		                                                    where  (O.update_date >= @startdate) AND (O.update_date <=@enddate)
		                                                    group by O.acc_id) as tb1
                                                    left join (select assign_acc_id, count(assign_acc_id) as tasks from task
		                                                    where (schedule_date >= @startdate) AND (schedule_date <=@enddate)
		                                                    group by assign_acc_id ) as tb2 on tb1.acc_id=tb2.assign_acc_id
                                                    left join AccountProfile A ON  tb1.acc_id = A.acc_id
                                                    join Department D ON A.dev_id= D.dep_id
                                                    where first_name not like '%training%'
                                                    and A.acc_id in (select acc_id from accountprofile where com_id = @comid)
                                                    and A.role_id in (" + 4 + "," + 103 + "," + 109 + ")";


            // Must be appended before the ORDER BY clause below, or the SQL would be invalid.
            query += querydepid;

            query += " order by tasks desc ";

            // @deptid is always supplied, as DBNull when depId is empty; when the filter text is
            // not appended the parameter is simply unused by the SQL.
            return base.Database.SqlQuery<SurveyorOnline>(query, new SqlParameter("deptid",(!string.IsNullOrEmpty(depId)? depId: (object)DBNull.Value)), new SqlParameter("startdate", startDate), new SqlParameter("enddate", endDate),new SqlParameter("comid",comId));
        }
        /// <summary>
        /// Lists tasks with process id 1011, created in the given range, with the text and author
        /// of their latest type-2 comment. Task type, company and insurer filters are added to the
        /// SQL only when supplied.
        /// </summary>
        public DbRawSqlQuery<TaskCancelModel> GetTaskCancelReport(string startDate, string endDate,Guid comId,string taskTypeId,string insId)
        {
            string querytasktypeid = "";
            string queryinsid = "";
            string querycomid = "";
            // Each optional filter starts with " AND " so it can be appended directly after the
            // fixed WHERE clause.
            if (!string.IsNullOrEmpty(taskTypeId))
            {
                querytasktypeid += " AND tt.task_type_id=@taskTypeId ";
            }
            if (!string.IsNullOrEmpty(insId))
            {
                queryinsid += " AND i.Ins_id=@insid ";

            }
            // Guid.Empty means "any company". Because A is joined through the comment's acc_id,
            // tasks without a matching type-2 comment have a NULL account and are dropped whenever
            // this filter is on.
            if (comId != Guid.Empty)
            {
                querycomid += " AND  A.acc_id in (select acc_id from accountprofile where com_id = @comid) ";
            }
           
            // The inner subquery keeps, per task, the type-2 comment whose create_date equals that
            // task's latest; two comments sharing that timestamp both match and duplicate the task
            // row. CancelBy and CancelDate fall back to the task's update fields when no such
            // comment exists. The insurer join matches on either policy_ins_id or ins_id, so a
            // task whose two ids name different insurers yields two rows.
            string query = @" SELECT t.task_id as TaskId,car_regis as CarRegis,P.PROVINCE_NAME as CarProvince,Ins_name as InsName,schedule_plance as SchedulePlance,isnull(comment_desc,'') as CommentDesc,t.create_by as CreateBy ,isnull(tc.create_by,t.update_by) as CancelBy, isnull(tc.create_date,t.update_date) as CancelDate, t.create_date as CreateDate,tt.task_type_name as TaskTypeName
                                                     FROM task t join CarInfo c on t.task_id= c.task_id
						                                            left join
						                                            (select * from TaskComment a where  comment_type_id=2 and create_date =(
						                                            select max(create_date) as create_date from [TaskComment]
							                                            where task_id in (a.task_id) and comment_type_id=2 group by task_id,comment_type_id))
							                                            tc on  t.task_id=tc.task_id
                                                    join Insurer I on policy_ins_id=i.Ins_id or t.ins_id=i.Ins_id
                                                    left join AccountProfile A ON  tc.acc_id = A.acc_id
                                                    join TaskType tt on t.task_type_id=tt.task_type_id
                                                    left join Province P on  c.car_regis_provice =P.PROVINCE_CODE
                                                    WHERE 1=1
                                                    AND (t.create_date >= @startdate) AND ( t.create_date <=@enddate) 	";

            query += querytasktypeid;
            query += querycomid;
            query += queryinsid;
            // The process id and the excluded insurer id are fixed literals, not parameters.
            query += " AND task_process_id=" + 1011 + " and i.Ins_id <> 'IN0066' ";
            
            // ORDER BY is appended last, after every filter.
            query += " ORDER BY t.task_id, t.create_date ";

            // All five parameters are always supplied; unused ones carry DBNull, and SQL text that
            // does not mention them ignores them.
            return base.Database.SqlQuery<TaskCancelModel>(query, new SqlParameter("startdate", startDate), new SqlParameter("enddate", endDate), new SqlParameter("comid",(comId==Guid.Empty?DBNull.Value:(object)comId)),new SqlParameter("taskTypeId",(!string.IsNullOrEmpty(taskTypeId)?taskTypeId:(object)DBNull.Value)), new SqlParameter("insid", (!string.IsNullOrEmpty(insId) ? insId : (object)DBNull.Value)));
        }
        public DbRawSqlQuery<TaskInsureModel> GetTaskInsurerReport(string startDate, string endDate,Guid comId,TaskInsureReportModel model)
        {
            string queryinsid = "";
            string querycomid = "";
            string queryprocessid = "";
            string queryinsurein_departmentid = "";

            // The nested REPLACE calls turn carriage returns and line feeds into spaces and remove
            // or replace tabs, so each text column comes back without line breaks; note only
            // Description turns tabs into spaces while the name and remark columns delete them.
            string query = @" select t.task_id AS TaskId,i.Ins_name AS InsName,ins.isp_ref1 AS IspRef1,ins.isp_ref2 AS IspRef2,
                                    REPLACE(REPLACE(CAST(REPLACE(ins.isp_policy_person, char(9), '') as NVARCHAR(MAX)), CHAR(10), ' '), CHAR(13), ' ') AS IspPolicyPerson,
                                    REPLACE(REPLACE(CAST(ins.isp_policy_tel as NVARCHAR(MAX)), CHAR(10), ' '), CHAR(13), ' ') AS IspPolicyTel,
                                    cb.brand_name AS BrandName,cm.car_model_name AS CarModelName,c.car_regis AS CarRegis,pv.PROVINCE_NAME AS ProvinceName,
                                    REPLACE(REPLACE(CAST(t.schedule_plance as NVARCHAR(MAX)), CHAR(10), ' '), CHAR(13), ' ') AS SchedulePlace,
                                    t.schedule_date AS ScheduleDate,
                                    REPLACE(REPLACE(CAST(REPLACE(t.informer_name, char(9), '') as NVARCHAR(MAX)), CHAR(10), ' '), CHAR(13), ' ') AS InformerName,
                                    REPLACE(REPLACE(CAST(t.informer_tel as NVARCHAR(MAX)), CHAR(10), ' '), CHAR(13), ' ') AS InformerTel,
                                    REPLACE(REPLACE(REPLACE(CAST(t.note as NVARCHAR(MAX)), CHAR(10), ' '), CHAR(13), ' '),CHAR(9), ' ') AS Description,
                                    REPLACE(REPLACE(CAST(REPLACE(t.insurer_remark, char(9), '') as NVARCHAR(MAX)), CHAR(10), ' '), CHAR(13), ' ') AS InsuranceRemark,
                                    REPLACE(REPLACE(CAST(t.overall_damage_info as NVARCHAR(MAX)), CHAR(10), ' '), CHAR(13), ' ') AS DamageInfo,
                                    p.task_process_name AS TaskProcessName ,ind.insurer_department_name AS InsurerDepartmentName from task t
                                    left join CarInfo c on t.task_id = c.task_id
                                    left join CarBrand cb on c.car_brand_id = cb.brand_id
                                    left join CarModel cm on c.car_model_id = cm.car_model_id
                                    left join Province pv on c.car_regis_provice = pv.PROVINCE_CODE
                                    left join Inspection ins on t.task_id = ins.task_id
                                    left join TaskProcess p on t.task_process_id = p.task_process_id
                                    left join Insurer i on t.ins_id = i.Ins_id 
                                    left join InsurerDepartment ind on ind.insurer_department_id = t.insurer_department_id";
            // model.TaskTypeId null becomes "" at the parameter list below, which matches only
            // tasks whose type is the empty string.
            query += @" where t.task_type_id = @tasktypeid";
            // Three process ids are concatenated as integer literals into "in (1009,1010,1011)".
            query += @" AND p.task_process_id in (" + 1009 + "," + 1010 + "," + 1011 + ")";
            query += @" AND (t.schedule_date >= @startdate) AND(t.schedule_date <= @enddate) ";
            // This department filter is not optional: when model.DepartmentId is empty, @deptid is
            // NULL, "dep_id = NULL" is never true and the report returns no rows.
            query += @" AND t.insurer_department_id in (select insurer_department_id from InsurerSubDepartment where dep_id = @deptid)";

            if (!string.IsNullOrEmpty(model.InsId))
            {
                queryinsid += " AND i.Ins_id=@insid ";

            }
            if (comId != Guid.Empty)
            {
                // Limits tasks to insurers the company subscribes to through SubscribeInsurer;
                // Guid.Empty skips this filter.
                querycomid += " AND t.ins_id in (select ins_id from SubscribeInsurer where Com_id = @comid)";
            }
            if (!string.IsNullOrEmpty(model.TaskProcessId))
            {
                queryprocessid += " AND p.task_process_id =@taskprocessid";
            }
            if (!string.IsNullOrEmpty(model.InsureDepartmentId))
            {
                queryinsurein_departmentid += " AND t.insurer_department_id =@insuresepartmentid";
            }


            // The optional filters are appended in a fixed order and all before ORDER BY; any new
            // filter must be added before that line too.
            query += querycomid;
            query += queryinsid;
            query += queryprocessid;
            query += queryinsurein_departmentid;

            query += " ORDER BY t.schedule_date, t.create_date,t.task_id ";

            // comid is passed as the raw Guid even when empty, because the SQL does not reference
            // it in that case. Every optional parameter is supplied as DBNull when its filter is
            // off.
            return base.Database.SqlQuery<TaskInsureModel>(query
                , new SqlParameter("startdate", startDate), new SqlParameter("enddate", endDate), new SqlParameter("comid", comId)
                , new SqlParameter("insid", (!string.IsNullOrEmpty(model.InsId) ? model.InsId : (object)DBNull.Value))
                , new SqlParameter("taskprocessid", (!string.IsNullOrEmpty(model.TaskProcessId) ? model.TaskProcessId : (object)DBNull.Value))
                , new SqlParameter("insuresepartmentid", (!string.IsNullOrEmpty(model.InsureDepartmentId) ? model.InsureDepartmentId : (object)DBNull.Value))
                , new SqlParameter("deptid", (!string.IsNullOrEmpty(model.DepartmentId) ? model.DepartmentId : (object)DBNull.Value))
                , new SqlParameter("tasktypeid", model.TaskTypeId ?? ""));
        }

        #endregion

        public DbRawSqlQuery<TaskCountClaimReport> Proc_Report_GetCountTask_Claim(string insurerId, string insDeptId, string startDate, string endDate)
        {
            try
            {
                object insurerParm = new SqlParameter("@insurerId", (insurerId == null) ? System.DBNull.Value : (object)insurerId);
                object insurerDeptParm = new SqlParameter("@insurerDept", (insDeptId == null) ? System.DBNull.Value : (object)insDeptId);
                var startDateParm = new System.Data.SqlClient.SqlParameter("@startDate", startDate);
                var endDateParm = new System.Data.SqlClient.SqlParameter("@endDate", endDate);
                // The space after the comma in the command text is harmless; order is insurer,
                // department, start, end.
                return base.Database.SqlQuery<TaskCountClaimReport>("Proc_Report_GetCountTask_Claim @insurerId,@insurerDept, @startDate,@endDate",
                                                                     insurerParm, insurerDeptParm, startDateParm, endDateParm);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Three parameters: insurer id (null becomes NULL) and the two date strings.
        /// </summary>
        public DbRawSqlQuery<TaskCallCenterReport> Proc_Report_GetTaskCallCenter_Claim(string insurerId,string startDate, string endDate)
        {
            try
            {
                object insurerParm = new SqlParameter("@insurerId", (insurerId == null) ? System.DBNull.Value : (object)insurerId);
                var startDateParm = new System.Data.SqlClient.SqlParameter("@startDate", startDate);
                var endDateParm = new System.Data.SqlClient.SqlParameter("@endDate", endDate);
                return base.Database.SqlQuery<TaskCallCenterReport>("Proc_Report_GetTaskCallCenter_Claim @insurerId, @startDate,@endDate",
                                                                     insurerParm,  startDateParm, endDateParm);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Sends both date strings and both time strings unchanged, with no null handling; how they
        /// combine into a range is decided by the procedure.
        /// </summary>
        public DbRawSqlQuery<AccidentLocation> Proc_GetAccidentLocation(string startDate, string endDate, string startTime, string endTime)
        {
            try
            {
                var start_date = new System.Data.SqlClient.SqlParameter("@start_date", startDate);
                var end_date = new System.Data.SqlClient.SqlParameter("@end_date", endDate);
             
                var time_start = new System.Data.SqlClient.SqlParameter("@time_start", startTime);
                var time_end = new System.Data.SqlClient.SqlParameter("@time_end", endTime);

                return base.Database.SqlQuery<AccidentLocation>("Proc_GetAccidentLocation  @start_date,@end_date,@time_start,@time_end", start_date, end_date,time_start ,time_end);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Same four parameters and null handling as Proc_Report_GetCountTask_Claim, mapped into
        /// TaskCountClaimProvinceReport.
        /// </summary>
        public DbRawSqlQuery<TaskCountClaimProvinceReport> Proc_Report_GetTaskCount_Claim_Province(string insurerId, string insDeptId, string startDate, string endDate)
        {
            try
            {
                object insurerParm = new SqlParameter("@insurerId", (insurerId == null) ? System.DBNull.Value : (object)insurerId);
                object insurerDeptParm = new SqlParameter("@insurerDept", (insDeptId == null) ? System.DBNull.Value : (object)insDeptId);
                var startDateParm = new System.Data.SqlClient.SqlParameter("@startDate", startDate);
                var endDateParm = new System.Data.SqlClient.SqlParameter("@endDate", endDate);
                return base.Database.SqlQuery<TaskCountClaimProvinceReport>("Proc_Report_GetTaskCount_Claim_Province @insurerId,@insurerDept, @startDate,@endDate",
                                                                     insurerParm, insurerDeptParm, startDateParm, endDateParm);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Same four parameters as the other claim count reports, mapped into
        /// TaskCountClaimCompanyAssignReport.
        /// </summary>
        public DbRawSqlQuery<TaskCountClaimCompanyAssignReport> Proc_Report_GetTaskCount_Claim_CompanyAssign(string insurerId, string insDeptId, string startDate, string endDate)
        {
            try
            {
                object insurerParm = new SqlParameter("@insurerId", (insurerId == null) ? System.DBNull.Value : (object)insurerId);
                object insurerDeptParm = new SqlParameter("@insurerDept", (insDeptId == null) ? System.DBNull.Value : (object)insDeptId);
                var startDateParm = new System.Data.SqlClient.SqlParameter("@startDate", startDate);
                var endDateParm = new System.Data.SqlClient.SqlParameter("@endDate", endDate);
                return base.Database.SqlQuery<TaskCountClaimCompanyAssignReport>("Proc_Report_GetTaskCount_Claim_CompanyAssign @insurerId,@insurerDept, @startDate,@endDate",
                                                                     insurerParm, insurerDeptParm, startDateParm, endDateParm);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Reads filters from the search model, so a null sModel throws NullReferenceException. A
        /// ComId without a value and a null DepId both become SQL NULL. The procedure called is
        /// Proc_GetSurveyor_OnlineDaily and takes department before company.
        /// </summary>
        public DbRawSqlQuery<MapTrackingModel> Proc_GetSurveyorOnlineTrackingList(MapTrackingSearchModel sModel)
        {
            try
            {

                // ComId is nullable, so HasValue, not Guid.Empty, decides NULL here; a ComId
                // holding Guid.Empty is sent as that GUID.
                object comIdParm = new SqlParameter("@comId", !sModel.ComId.HasValue ? DBNull.Value : (object)sModel.ComId);
                object depIdParm = new SqlParameter("@depId", (sModel.DepId == null) ? System.DBNull.Value : (object)sModel.DepId);
                // The text lists @depId before @comId, and the argument list follows that order.
                return base.Database.SqlQuery<MapTrackingModel>("Proc_GetSurveyor_OnlineDaily @depId,@comId",
                                                                       depIdParm,comIdParm);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
