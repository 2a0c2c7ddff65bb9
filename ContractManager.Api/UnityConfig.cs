/*
 * Builds a single Unity container that maps the service, mapper, validator and exporter interfaces
 * used by the API to their implementations. The container is built lazily: the first call to
 * GetConfiguredContainer runs the factory. The factory fills the container through RegisterTypes
 * and then passes it to the entity layer's context, so the Web API resolver and that context share
 * the same registrations. No registration names a lifetime manager, so Unity's default transient
 * lifetime applies and each resolve builds a new object.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Exporters;
using ContractManager.Contract.Models;
using ContractManager.Contract.Models.Program;
using ContractManager.Contract.Services;
using ContractManager.Contract.Services.Program;
using ContractManager.Entities;
using ContractManager.Entities.Common;
using ContractManager.Services.Exporters;
using ContractManager.Services.Mappers;
using ContractManager.Services.Services;
using ContractManager.Services.Validators;
using Unity;
using System;
namespace ContractManager.Api
{
    /// <summary>
    /// Specifies the Unity configuration for the main container.
    /// </summary>
    public static class UnityConfig
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default thread-safety mode runs the factory at most once, even when
        /// several threads ask at the same time. Later calls return the same container. If the
        /// factory throws, the exception is cached and rethrown on every later access.
        /// </summary>
        private static Lazy<IUnityContainer> container =
          new Lazy<IUnityContainer>(() =>
          {
              var container = new UnityContainer();
              // Registration happens before the container is handed to the entity context, so
              // anything that context resolves is already mapped.
              RegisterTypes(container);
              Entities.Common.Context.SetDepandnacyResolver(container);
              return container;
          });

        /// <summary>
        /// Gets the configured Unity container.
        /// </summary>
        public static IUnityContainer GetConfiguredContainer()
        {
            // UnityWebApiActivator calls this both at start and at shutdown. The first call builds
            // the container, and every caller gets that same instance.
            return container.Value;
        }

        /// <summary>Registers the type mappings with the Unity container.</summary>
        /// <param name="container">The unity container to configure.</param>
        /// <remarks>There is no need to register concrete types such as controllers or API controllers (unless you want to 
        /// change the defaults), as Unity allows resolving a concrete type even if it was not previously registered.</remarks>
        public static void RegisterTypes(IUnityContainer container)
        {
            // The four groups do not depend on each other. Order would matter only if an interface
            // were registered twice without a name, because the later registration replaces the
            // earlier one.
            RegisterServices(container);
            RegisterMappers(container);
            RegisterValidators(container);
            RegisterExporters(container);
        }

        /// <summary>
        /// Each service interface maps to one class. With the transient default, every resolve of
        /// IUserService, such as for each AccountsController instance, builds a new UserService.
        /// </summary>
        private static void RegisterServices(IUnityContainer container)
        {
            container.RegisterType<IUserService, UserService>();
            container.RegisterType<IUserTypeService, UserTypeService>();
            container.RegisterType<IContactService, ContactService>();
            container.RegisterType<IContactTypeService, ContactTypeService>();
            container.RegisterType<IContractTypeService, ContractTypeService>();
            container.RegisterType<IProgramRoleService, ProgramRoleService>();
            container.RegisterType<IProgramService, ProgramService>();
            container.RegisterType<IProgramPhaseService, ProgramPhaseService>();
            container.RegisterType<IProgramOwnerService, ProgramOwnerService>();
            container.RegisterType<IOrderTypeService, OrderTypeService>();
            container.RegisterType<IChangeMadeService, ChangeMadeService>();
            container.RegisterType<IOrderScopeService, OrderScopeService>();
            container.RegisterType<IOrderService, OrderService>();
            container.RegisterType<IOrderModificationService, OrderModificationService>();
            container.RegisterType<IRegulationService, RegulationService>();
            container.RegisterType<IAwardBasisService, AwardBasisService>();
            container.RegisterType<IPerformancePlaceService, PerformancePlaceService>();
            container.RegisterType<IServiceOfferingService, ServiceOfferingService>();
            container.RegisterType<IAffiliationTypeService, AffiliationTypeService>();
            container.RegisterType<IDocumentService, DocumentService>();
            container.RegisterType<IProgramFolderService, ProgramFolderService>();
            container.RegisterType<ICageCodeService, CageCodeService>();
            container.RegisterType<ICompetitionService, CompetitionService>();
            container.RegisterType<ICorporateDunsService, CorporateDunsService>();
            container.RegisterType<ICorporateLocationService, CorporateLocationService>();
            container.RegisterType<IChangeTypeService, ChangeTypeService>();
            container.RegisterType<IRoleService, RoleService>();
            container.RegisterType<IShowCauseCoreNoticeService, ShowCauseCoreNoticeService>();
            container.RegisterType<ITermService, TermService>();
            container.RegisterType<ICountryService, CountryService>();
            container.RegisterType<ITermAndConditionService, TermAndConditionService>();
            container.RegisterType<IContractModService, ContractModService>();
            container.RegisterType<IContractOrderingService, ContractOrderingService>();
            container.RegisterType<IProgramHistoryService, ProgramHistoryService>();
            container.RegisterType<IProgramOrderModificationsReportService, ProgramOrderModificationsReportService>();
            container.RegisterType<IProgramReportService, ProgramReportService>();
            container.RegisterType<ILegacyDocumentService, LegacyDocumentService>();
            container.RegisterType<IProgramContactsSearchService, ProgramContactsSearchService>();
            container.RegisterType<IPhysicalCompletedReportService, PhysicalCompletedReportService>();
        }

        /// <summary>
        /// A mapper that works in both directions, such as ContractModMapper, is registered under
        /// both interfaces, and each resolve yields its own instance. Several entities, including
        /// ProgramRole, ContractType and Document, have only the entity-to-model direction. Asking
        /// the container for their model-to-entity mapper fails, because Unity cannot build an
        /// interface that has no registration.
        /// </summary>
        private static void RegisterMappers(IUnityContainer container)
        {
            container.RegisterType<IEntityToModelMapper<TermAndCondition, TermAndConditionModel>, TermAndConditionMapper>();
            container.RegisterType<IModelToEntityMapper<TermAndCondition, TermAndConditionModel>, TermAndConditionMapper>();
            container.RegisterType<IEntityToModelMapper<ContractMod, ContractModModel>, ContractModMapper>();
            container.RegisterType<IModelToEntityMapper<ContractMod, ContractModModel>, ContractModMapper>();
            container.RegisterType<IEntityToModelMapper<ProgramHistory, ProgramHistoryModel>, ProgramHistoryMapper>();
            container.RegisterType<IModelToEntityMapper<ProgramHistory, ProgramHistoryModel>, ProgramHistoryMapper>();
            container.RegisterType<IEntityToModelMapper<Contact, ContactModel>, ContactMapper>();
            container.RegisterType<IModelToEntityMapper<Contact, ContactModel>, ContactMapper>();
            container.RegisterType<IModelToEntityMapper<Program, ProgramModel>, ProgramMapper>();
            container.RegisterType<IEntityToModelMapper<Program, ProgramModel>, ProgramMapper>();
            container.RegisterType<IEntityToModelMapper<User, UserModel>, UserMapper>();
            container.RegisterType<IModelToEntityMapper<User, UserModel>, UserMapper>();
            container.RegisterType<IEntityToModelMapper<ProgramRole, ProgramRoleModel>, ProgramRoleMapper>();
            container.RegisterType<IEntityToModelMapper<ProgramPhaseType, ProgramPhaseTypeModel>, ProgramPhaseTypeMapper>();
            container.RegisterType<IEntityToModelMapper<ContractType, ContractTypeModel>, ContractTypeMapper>();
            container.RegisterType<IEntityToModelMapper<UserType, UserTypeModel>, UserTypeMapper>();
            container.RegisterType<IEntityToModelMapper<ContactType, ContactTypeModel>, ContactTypeMapper>();
            container.RegisterType<IEntityToModelMapper<Order, OrderModel>, OrderMapper>();
            container.RegisterType<IModelToEntityMapper<Order, OrderModel>, OrderMapper>();
            container.RegisterType<IEntityToModelMapper<OrderModification, OrderModificationModel>, OrderModificationMapper>();
            container.RegisterType<IModelToEntityMapper<OrderModification, OrderModificationModel>, OrderModificationMapper>();
            container.RegisterType<IEntityToModelMapper<ProgramFolder, ProgramFolderModel>,  ProgramFolderMapper>();
            container.RegisterType<IEntityToModelMapper<Document, DocumentModel>, DocumentMapper>();
        }

        /// <summary>
        /// There is one validator per model type. A model without an entry here, such as
        /// ContractModModel, has no IValidator that the container can supply.
        /// </summary>
        private static void RegisterValidators(IUnityContainer container)
        {
            container.RegisterType<IValidator<OrderModificationModel>, OrderModificationValidator>();
            container.RegisterType<IValidator<ProgramModel>, ProgramValidator>();
            container.RegisterType<IValidator<ProgramFolderModel>, ProgramFolderValidator>();
            container.RegisterType<IValidator<OrderModel>, OrderValidator>();
            container.RegisterType<IValidator<UserModel>, UserValidatior>();
            container.RegisterType<IValidator<ContactModel>, ContactValidator>();
        }

        /// <summary>
        /// Exporters are transient as well, so two resolves of the same exporter interface never
        /// share an instance or its state.
        /// </summary>
        private static void RegisterExporters(IUnityContainer container)
        {
            container.RegisterType<IProgramPdfExporter, ProgramPdfExporter>();
            container.RegisterType<IUsersExporter, UsersExporter>();
            container.RegisterType<IOrderPdfExporter, OrderPdfExporter>();
            container.RegisterType<IProgramAggregateReportExporter, ProgramAggregateReportExporter>();
            container.RegisterType<IProgramFinancialReportExporter, ProgramFinancialReportExporter>();
            container.RegisterType<IProgramDetailedReportExporter, ProgramDetailedReportExporter>();
            container.RegisterType<IOrderReportExporter, OrderReportExporter>();
            container.RegisterType<IPhysicalCompletedReportExporter, PhysicalCompletedReportExporter>();
            container.RegisterType<IProgramOrderModificationsReportExporter, ProgramOrderModificationsReportExporter>();
            container.RegisterType<IIdiqReportExporter, IdiqReportExporter>();
        }
    }
}
