/*
 * An Entity Framework context over the appeal database that exposes one set per record type. A
 * connection string can be passed in at construction, which the repository uses to point at a
 * local file. It refuses Code First model building, so the model must come from the mapping
 * metadata of the named entry.
 */
namespace renlevik.Form35DAL
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    public class Teldelix35DbEntities : DbContext
    {
        string p;

        public Teldelix35DbEntities() : base("name=Teldelix35DbEntities")
        {
        }

        /// <summary>
        /// Builds from the named connection entry, then overwrites its connection's string with p,
        /// so p decides which database is opened.
        /// </summary>
        public Teldelix35DbEntities(string p) : base("name=Teldelix35DbEntities")
        {
            this.Database.Connection.ConnectionString = p;
        }

        /// <summary>
        /// Throwing here stops Entity Framework from inferring a model from the classes, so the
        /// model has to come from the named entry.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        public DbSet<AppealFilingDetail> AppealFilingDetails { get; set; }
        public DbSet<AppealInformation> AppealInformations { get; set; }
        public DbSet<AssttYr> AssttYrs { get; set; }
        public DbSet<CitaList> CitaLists { get; set; }
        public DbSet<CityList> CityLists { get; set; }
        public DbSet<Country> Countries { get; set; }
        public DbSet<DetailsOfAppealFee> DetailsOfAppealFees { get; set; }
        public DbSet<DetailsOfTaxPaid> DetailsOfTaxPaids { get; set; }
        public DbSet<GroundsOfAppeal> GroundsOfAppeals { get; set; }
        public DbSet<MasterDetail> MasterDetails { get; set; }
        public DbSet<PendingAppeal> PendingAppeals { get; set; }
        public DbSet<PendingAppealDetail> PendingAppealDetails { get; set; }
        public DbSet<Section> Sections { get; set; }
        public DbSet<StateList> StateLists { get; set; }
        public DbSet<StatementOfFact> StatementOfFacts { get; set; }
        public DbSet<State> States { get; set; }
        public DbSet<TaxDepositedUnder195> TaxDepositedUnder195 { get; set; }
        public DbSet<TaxPayment> TaxPayments { get; set; }
        public DbSet<VerificationAndAttachment> VerificationAndAttachments { get; set; }
    }
}
