/*
 * Hands out one lazily built client per web-service area, all pointed at the same hard-coded base
 * address. Every property follows one pattern: a private backing field starts null, the first get
 * constructs the manager with that address and stores it, and later gets on the same factory
 * return the stored object. Nothing is shared between factory instances, so two factories yield
 * two separate sets of managers. No property reads another, so they can be used in any order, and
 * a manager that is never read is never built.
 */
namespace ZALLAFEN.Intranet.App.BL.Manager
{
    public class ManagerFactory
    {
        /// <summary>
        /// Each backing field is named after its property with a trailing underscore and stays null
        /// until the matching getter first runs.
        /// </summary>
        private AccountManager AccountManager_;
        /// <summary>
        /// Read-only: with no setter, callers cannot swap in another instance through this
        /// property.
        /// </summary>
        public AccountManager AccountManager
        {
            get
            {
                // Null means not built yet. Once assigned, the field is never reset in this class,
                // so the same object is returned for the life of the factory. If the constructor
                // throws, the field stays null and the next get tries again.
                if (AccountManager_ == null)
                {
                    // The base address is a literal repeated in every getter, so pointing the app
                    // at another server means changing each of these constructor calls.
                    AccountManager_ = new AccountManager("https://api.intranet.example:8443");
                }

                return AccountManager_;
            }
        }

        private VacancesManager VacancesManager_;
        public VacancesManager VacancesManager
        {
            get
            {
                if (VacancesManager_ == null)
                {
                    // Built the same way and with the same address as the AccountManager above,
                    // but as a separate object.
                    VacancesManager_ = new VacancesManager("https://api.intranet.example:8443");
                }

                return VacancesManager_;
            }
        }

        private MarcadesManager MarcadesManager_;
        public MarcadesManager MarcadesManager
        {
            get
            {
                if (MarcadesManager_ == null)
                {
                    // The MarcadesManager built here sends its day query as a POST with a filter
                    // and its today query as a GET, both relative to this address.
                    MarcadesManager_ = new MarcadesManager("https://api.intranet.example:8443");
                }

                return MarcadesManager_;
            }
        }

        private DocumentsManager DocumentsManager_;
        public DocumentsManager DocumentsManager
        {
            get
            {
                if (DocumentsManager_ == null)
                {
                    // DocumentsManager returns raw bytes for a string document id through GetFile.
                    DocumentsManager_ = new DocumentsManager("https://api.intranet.example:8443");
                }

                return DocumentsManager_;
            }
        }

        private DirectoriManager DirectoriManager_;
        public DirectoriManager DirectoriManager
        {
            get
            {
                if (DirectoriManager_ == null)
                {
                    DirectoriManager_ = new DirectoriManager("https://api.intranet.example:8443");
                }

                return DirectoriManager_;
            }
        }

        private DadesManager DadesManager_;
        public DadesManager DadesManager
        {
            get
            {
                if (DadesManager_ == null)
                {
                    // Each getter builds only its own manager, so reading DadesManager creates no
                    // other manager.
                    DadesManager_ = new DadesManager("https://api.intranet.example:8443");
                }

                return DadesManager_;
            }
        }

        private NewsManager NewsManager_;
        public NewsManager NewsManager
        {
            get
            {
                if (NewsManager_ == null)
                {
                    NewsManager_ = new NewsManager("https://api.intranet.example:8443");
                }

                return NewsManager_;
            }
        }

        private TramitsManager TramitsManager_;
        public TramitsManager TramitsManager
        {
            get
            {
                if (TramitsManager_ == null)
                {
                    TramitsManager_ = new TramitsManager("https://api.intranet.example:8443");
                }

                return TramitsManager_;
            }
        }

        private NotificationsManager NotificationsManager_;
        public NotificationsManager NotificationsManager
        {
            get
            {
                if (NotificationsManager_ == null)
                {
                    // NotificationsManager and AvisosManager share the address but are distinct
                    // objects with their own route fields.
                    NotificationsManager_ = new NotificationsManager("https://api.intranet.example:8443");
                }

                return NotificationsManager_;
            }
        }

        private AvisosManager AvisosManager_;
        public AvisosManager AvisosManager
        {
            get
            {
                if (AvisosManager_ == null)
                {
                    // The AvisosManager built here carries all the Avisos routes. Because it is
                    // cached, every caller of this property on one factory shares the same
                    // instance.
                    AvisosManager_ = new AvisosManager("https://api.intranet.example:8443");
                }

                return AvisosManager_;
            }
        }

        private TornsManager TornsManager_;
        public TornsManager TornsManager
        {
            get
            {
                if (TornsManager_ == null)
                {
                    TornsManager_ = new TornsManager("https://api.intranet.example:8443");
                }

                return TornsManager_;
            }
        }

        private GuardiesManager GuardiesManager_;
        public GuardiesManager GuardiesManager
        {
            get
            {
                if (GuardiesManager_ == null)
                {
                    GuardiesManager_ = new GuardiesManager("https://api.intranet.example:8443");
                }

                return GuardiesManager_;
            }
        }

        private UserManager UserManager_;
        public UserManager UserManager
        {
            get
            {
                if (UserManager_ == null)
                {
                    // UserManager, PinManager and the getters after them follow the same
                    // build-once rule. No two getters ever return the same object, even though the
                    // address is identical.
                    UserManager_ = new UserManager("https://api.intranet.example:8443");
                }

                return UserManager_;
            }
        }

        private PinManager PinManager_;
        public PinManager PinManager
        {
            get
            {
                if (PinManager_ == null)
                {
                    PinManager_ = new PinManager("https://api.intranet.example:8443");
                }

                return PinManager_;
            }
        }

        private AppManager AppManager_;
        public AppManager AppManager
        {
            get
            {
                if (AppManager_ == null)
                {
                    // AppManager exposes the menu, the version check and the Dominios list.
                    AppManager_ = new AppManager("https://api.intranet.example:8443");
                }

                return AppManager_;
            }
        }

        private RelatorManager RelatorManager_;
        public RelatorManager RelatorManager
        {
            get
            {
                if (RelatorManager_ == null)
                {
                    RelatorManager_ = new RelatorManager("https://api.intranet.example:8443");
                }

                return RelatorManager_;
            }
        }

        private HoresTreballadesManager HoresTreballadesManager_;
        public HoresTreballadesManager HoresTreballadesManager
        {
            get
            {
                if (HoresTreballadesManager_ == null)
                {
                    // HoresTreballadesManager uses this address for both GetYears and
                    // GetHoresTreballades.
                    HoresTreballadesManager_ = new HoresTreballadesManager("https://api.intranet.example:8443");
                }

                return HoresTreballadesManager_;
            }
        }

        private TeempoManager TeempoManager_;
        public TeempoManager TeempoManager
        {
            get
            {
                if (TeempoManager_ == null)
                {
                    // As with every property here, TeempoManager is built on first read and
                    // returned from the field afterwards.
                    TeempoManager_ = new TeempoManager("https://api.intranet.example:8443");
                }

                return TeempoManager_;
            }
        }

        private EnquestesManager EnquestesManager_;
        public EnquestesManager EnquestesManager
        {
            get
            {
                if (EnquestesManager_ == null)
                {
                    EnquestesManager_ = new EnquestesManager("https://api.intranet.example:8443");
                }

                return EnquestesManager_;
            }
        }

        private PlaAccessosManager PlaAccessosManager_;
        public PlaAccessosManager PlaAccessosManager
        {
            get
            {
                if (PlaAccessosManager_ == null)
                {
                    PlaAccessosManager_ = new PlaAccessosManager("https://api.intranet.example:8443");
                }

                return PlaAccessosManager_;
            }
        }

        private JocAlTeuCostatManager JocAlTeuCostatManager_;
        
        public JocAlTeuCostatManager JocAlTeuCostatManager
        {
            get
            {
                if (JocAlTeuCostatManager_ == null)
                {
                    // JocAlTeuCostatManager, like the CorreuCorporatiuManager below, fetches a
                    // single string from its one route.
                    JocAlTeuCostatManager_ = new JocAlTeuCostatManager("https://api.intranet.example:8443");
                }

                return JocAlTeuCostatManager_;
            }
        }

        private CorreuCorporatiuManager CorreuCorporatiuManager_;
        public CorreuCorporatiuManager CorreuCorporatiuManager
        {
            get
            {
                if (CorreuCorporatiuManager_ == null)
                {
                    CorreuCorporatiuManager_ = new CorreuCorporatiuManager("https://api.intranet.example:8443");
                }

                return CorreuCorporatiuManager_;
            }
        }

        private SeguimentPractiquesManager SeguimentPractiquesManager_;
        public SeguimentPractiquesManager SeguimentPractiquesManager
        {
            get
            {
                if (SeguimentPractiquesManager_ == null)
                {
                    SeguimentPractiquesManager_ = new SeguimentPractiquesManager("https://api.intranet.example:8443");
                }

                // Returns the field, which the branch above fills when it is empty, so a getter
                // that completes without an exception returns a non-null manager.
                return SeguimentPractiquesManager_;
            }
        }
    }
}
