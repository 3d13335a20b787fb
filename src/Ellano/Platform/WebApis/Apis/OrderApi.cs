/*
 * Plain data holders for orders, with no behaviour of their own. OrderEditModel carries a whole
 * order: it nests three AddressEditModel objects (billing, shipping and sold) and holds lists of
 * OrderItemViewModel lines, OpportunityItemViewModel rows and OrderCompetitorEditModel entries.
 * OrderViewModel is a separate, largely overlapping flat record of an order, and each
 * OrderItemViewModel can point back to one of them through Order. There are no constructors,
 * initializers or methods, so every property starts at its type default (zero, false,
 * DateTime.MinValue or null). Nothing here keeps related properties in agreement, so the code that
 * fills these objects owns that.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Http;
using Ellano.Platform.Objects;

namespace Ellano.Platform.WebApis.Apis
{
    #region Models

    /// <summary>
    /// One order as a mutable set of properties. Ids are stored next to the names and codes that go
    /// with them, such as SpocId with SpocName or LobId with LobName. Each pair is two independent
    /// properties, so setting an id never refreshes its name.
    /// </summary>
    public class OrderEditModel
    {
        public long OrderId { get; set; }
        public string OrderNo { get; set; }
        public string Terms { get; set; }
        public string RefNo { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// DeliveryMethodId and DeliveryMethodName are filled separately, so a new id with a stale
        /// name is possible unless both are set together.
        /// </summary>
        public long DeliveryMethodId { get; set; }
        public string DeliveryMethodName { get; set; }
        /// <summary>
        /// Every DateTime here is non-nullable. An unset OrderDate, DueDate, CloseDate or similar
        /// reads as DateTime.MinValue, and readers cannot tell it apart from that value being set
        /// on purpose.
        /// </summary>
        public DateTime OrderDate { get; set; }
        /// <summary>
        /// OrderType is a string here but an Int32 in OrderViewModel, while OrderTypeId is an Int32
        /// in both. Copying between the two models therefore needs a conversion for this property
        /// only.
        /// </summary>
        public string OrderType { get; set; }
        public Int32 OrderTypeId { get; set; }
        /// <summary>
        /// VersionGuid is text here but a Guid in OrderViewModel. Moving it across needs formatting
        /// one way and parsing the other. Guid.Parse throws on null or malformed text, while
        /// Guid.TryParse just returns false.
        /// </summary>
        public string VersionGuid { get; set; }
        public DateTime DueDate { get; set; }
        public Int64 SpocId { get; set; }
        // Frontend Lookup Name
        public string SpocName { get; set; }
        public string SpocAliasName { get; set; }
        public Int64 OrganizationId { get; set; }
        // Frontend Lookup Name
        public string OrganizationName { get; set; }
        public string OrganizationAliasName { get; set; }
        /// <summary>
        /// The address ids and codes sit beside the nested BillingAddress, ShippingAddress and
        /// SoldAddress objects. Nothing links an id to its object, so both must be set if a reader
        /// relies on either.
        /// </summary>
        public Int64 BillingAddressId { get; set; }
        public Int64 SoldAddressId { get; set; }
        public string BillingAddressCode { get; set; }
        public string SoldAddressCode { get; set; }
        public string BillToAddressCode { get; set; }
        public string ShipToAddressCode { get; set; }
        /// <summary>
        /// The nested addresses are null until assigned, so any code that reads their members has
        /// to check for null first.
        /// </summary>
        public AddressEditModel BillingAddress { get; set; }
        public AddressEditModel ShippingAddress { get; set; }
        public AddressEditModel SoldAddress { get; set; }
        /// <summary>
        /// OrderStatusId (Int64) and OrderStatus (Int32) are two separate values, and nothing here
        /// derives one from the other.
        /// </summary>
        public Int64 OrderStatusId { get; set; }
        public Int32 OrderStatus { get; set; }
        public Int64 SalesPersonId { get; set; }
        public string SalesPersonName { get; set; }
        /// <summary>
        /// TotalAmount, DiscountAmount and TaxAmount are stored values. They are not computed from
        /// OrderItems, so changing a line leaves them as they were.
        /// </summary>
        public decimal TotalAmount { get; set; }
        public string SystemNotes { get; set; }
        public Int64 ShippingAddressId { get; set; }
        public string ShippingAddressName { get; set; }
        public string ShippingAddressCode { get; set; }
        public Int64 PortalId { get; set; }
        public Int64 PortalGroupId { get; set; }
        public string PortalName { get; set; }
        public string PortalCode { get; set; }
        public string ShipPortalCode { get; set; }
        public Int64 LobId { get; set; }
        public string LobName { get; set; }
        public string OrderName { get; set; }
        /// <summary>
        /// SuccessProbability is a plain decimal with no range check in this class.
        /// </summary>
        public decimal SuccessProbability { get; set; }
        public DateTime CloseDate { get; set; }
        public DateTime ExpiryDate { get; set; }
        public Int64 OrderStageId { get; set; }
        public string ContactName { get; set; }
        public DateTime RefDate { get; set; }
        public Int32 OrderModeId { get; set; }
        public Int32 OrderMode { get; set; }
        public string RefId { get; set; }
        public decimal PaymentAmount { get; set; }
        public DateTime PaymentDate { get; set; }
        public Int64 PriceCodeId { get; set; }
        public DateTime InvoicedDate { get; set; }
        public Int64 InvoicedBy { get; set; }
        public DateTime DecidedDate { get; set; }
        public Int64 DecidedBy { get; set; }
        public Int64 PaymentId { get; set; }
        /// <summary>
        /// The PriorityOrder, AdvanceOrder and FutureOrder flags are independent of
        /// AdvanceOrderDate and FutureOrderDate further down. Setting a flag does not set its date,
        /// which stays at DateTime.MinValue until assigned.
        /// </summary>
        public bool PriorityOrder { get; set; }
        public bool AdvanceOrder { get; set; }
        public bool FutureOrder { get; set; }
        public bool CFormNoRequired { get; set; }
        public Int32 RecurTenure { get; set; }
        public Int32 RecurTenureTypeId { get; set; }
        public Int32 RecurIterations { get; set; }
        public string Description { get; set; }
        public string SourceName { get; set; }
        public Int64 RefOrderId { get; set; }
        public Int64 ApplicationTypeId { get; set; }
        public decimal Volume { get; set; }
        public Int64 ProformaInvoiceId { get; set; }

        /// <summary>
        /// All three lists have no initializer, so they are null until assigned. Code that loops
        /// over them must handle both null and empty.
        /// </summary>
        public List<OrderItemViewModel> OrderItems { get; set; }
        public List<OpportunityItemViewModel> OpportunityItems { get; set; }
        public List<OrderCompetitorEditModel> OpportunityCompetitors { get; set; }

        public decimal DiscountAmount { get; set; }
        public decimal TaxAmount { get; set; }

        public Int64 AppKeyId { get; set; }
        public string StageName { get; set; }
        public string StageShortCode { get; set; }
        public string StageColorCode { get; set; }

        public Int64 TemplateId { get; set; }
        public DateTime ProposedDeliveryDate { get; set; }
        public DateTime ExpectedDeliveryDate { get; set; }

        public Int64 PaymentTermId { get; set; }
        public Int64 InvoiceScheduleId { get; set; }
        public string PaymentTermCode { get; set; }
        public string PaymentTermName { get; set; }
        /// <summary>
        /// IsTaxInclusive is only a flag. No code in these classes applies it to any amount.
        /// </summary>
        public bool IsTaxInclusive { get; set; }
        public Int64 ConsultantId { get; set; }
        public string ConsultantName { get; set; }
        /// <summary>
        /// RefGuid is a non-nullable Guid here but a Guid? in OrderViewModel. Copying from the view
        /// model needs a choice for the null case.
        /// </summary>
        public Guid RefGuid { get; set; }
        /// <summary>
        /// isDraftOrder and canCreateInvoice begin with a lowercase letter, unlike the other
        /// properties. Any case-sensitive name matching has to use that exact spelling.
        /// </summary>
        public bool isDraftOrder { get; set; }

        public bool canCreateInvoice { get; set; }
        public bool IsSeperateExcise { get; set; }
        public bool IsApprovalRequired { get; set; }
        public DateTime FutureOrderDate { get; set; }
        public DateTime AdvanceOrderDate { get; set; }
        public Int32 PaymentMethodId { get; set; }

        public Int32 InventoryApplyType { get; set; }
        public Int32 ProposedDelivery { get; set; }
        public Int32 ProposedDeliveryType { get; set; }

        /// <summary>
        /// ScrapDiscountAmount, DiscountPercent and DiscountValue are separate stored numbers. None
        /// is worked out from another here.
        /// </summary>
        public decimal ScrapDiscountAmount { get; set; }
        public decimal DiscountPercent { get; set; }
        public decimal DiscountValue { get; set; }
        public Int64 PriceListId { get; set; }

        public bool IsStockJournal { get; set; }
        public bool HideBoMItems { get; set; }

        public string Negotiation { get; set; }
        public string OpportunityName { get; set; }
        public Int64 OpportunityTypeId { get; set; }
        public Int64 OpportunitySubType { get; set; }

        public decimal DistributorYearlyGrossMargin { get; set; }
        /// <summary>
        /// The property names are the only contract these classes expose. Renaming any of them,
        /// EstimatedYearlyConsumpton included, changes what name-based mapping will find.
        /// </summary>
        public decimal EstimatedYearlyConsumpton { get; set; }

        /// <summary>
        /// The five volume figures and Volume are separate decimals, with VolumeUnitMeasure holding
        /// an id. Nothing here sums them or ties them to a unit.
        /// </summary>
        public decimal FlagshipVolume { get; set; }
        public decimal PremiumVolume { get; set; }
        public decimal StandardVolume { get; set; }
        public decimal OEMVolume { get; set; }
        public decimal GreaseVolume { get; set; }
        public Int64 VolumeUnitMeasure { get; set; }

        public Int64 DramedexObjectiveId { get; set; }
        public Int64 MarketingProgramId { get; set; }
        public Int64 EMLocalMarketingProgramId { get; set; }
        public Int64 RenewalOpportunityId { get; set; }
        public string DistributorMarketingProgram { get; set; }
        public string DeliveryTerms { get; set; }
        /// <summary>
        /// FlaggedForDeletion is only a stored flag. No code in these classes acts on it.
        /// </summary>
        public bool FlaggedForDeletion { get; set; }
        public Int64 LeadSourceId { get; set; }
        public Int64 LeadSourceEbId { get; set; }
        public bool IsPOSOrder { get; set; }
        public bool IsPointsOrder { get; set; }
    }

    /// <summary>
    /// One address as a mix of ids, display text and settings. The name, city, state and country
    /// each appear both as ids or numbers and as text, with no link kept between them.
    /// </summary>
    public class AddressEditModel
    {
        public Int64 BizContactAddressId { get; set; }
        public Int64 ContactAddressId { get; set; }
        /// <summary>
        /// AddressName is an Int32 and AddressNameString is its own text property, so the two can
        /// differ.
        /// </summary>
        public Int32 AddressName { get; set; }
        public string AddressNameString { get; set; }
        public string Addressline1 { get; set; }
        public string Addressline2 { get; set; }
        public Int64 CityId { get; set; }
        public string CityName { get; set; }
        public string StateName { get; set; }
        public string CountryName { get; set; }
        public string CityCode { get; set; }
        public string CustomName { get; set; }
        public string DistrictName { get; set; }
        public string ZipCode { get; set; }
        public Int64 RouteId { get; set; }
        public Int32 RouteIndex { get; set; }
        public Int64 ContactId { get; set; }
        /// <summary>
        /// AddrLatd and AddrLgtd are strings, so any numeric use has to parse them first. Parsing
        /// can fail or be affected by culture settings.
        /// </summary>
        public string AddrLatd { get; set; }
        public string AddrLgtd { get; set; }
        public Int64 RouterId { get; set; }
        /// <summary>
        /// LobIds is a single string even though the name is plural. This class does not fix the
        /// format of its contents.
        /// </summary>
        public string LobIds { get; set; }
        public Int64 SpocId { get; set; }
        public string UserType { get; set; }
        public Int64 DefaultManagerId { get; set; }
        public Int32 AssignRouteToCustomer { get; set; }
        public Int32 StateId { get; set; }
        public Int32 LocationCapture { get; set; }
        public string GSTNO { get; set; }
        /// <summary>
        /// IsPrimary is a string, while IsCashCustomer below is a bool. Tests on IsPrimary compare
        /// text, not a true/false value.
        /// </summary>
        public string IsPrimary { get; set; }
        public bool IsCashCustomer { get; set; }
    }
    
    /// <summary>
    /// One opportunity row linked to an opportunity by OpportunityId and to an item group by
    /// ItemGroupId. Tags is a string kept alongside the single TagId and TagName pair.
    /// </summary>
    public class OpportunityItemViewModel
    {
        public Int64 OpportunityItemId { get; set; }
        public Int64 OpportunityId { get; set; }
        public Int64 ItemGroupId { get; set; }
        /// <summary>
        /// Quantity and ExpectedPrice are stored as they are. No line total is computed from them
        /// here.
        /// </summary>
        public decimal Quantity { get; set; }
        public decimal ExpectedPrice { get; set; }
        public string Tags { get; set; }
        public string ItemGroupName { get; set; }
        public Int64 TagId { get; set; }
        public string Description { get; set; }
        public string ParentRootName { get; set; }

        public string TagName { get; set; }
        
    }


    /// <summary>
    /// One competitor entry tied to an order by OrderId and to a competitor by CompetitorId.
    /// </summary>
    public class OrderCompetitorEditModel
    {
        // Primary Key
        public Int64 OrderCompetitorId { get; set; }
        public Int64 CompetitorId { get; set; }
        public Int64 OrderId { get; set; }
        public bool IsAwarded { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// UnitPrice and Quantity are doubles, while the order amounts are decimals. Assigning
        /// between the two types in C# needs an explicit cast, and double values can pick up binary
        /// rounding.
        /// </summary>
        public double UnitPrice { get; set; }
        public double Quantity { get; set; }
        public string Website { get; set; }
        public string Strengths { get; set; }
        public string Weaknesses { get; set; }
        public Int64 OpportunityReasonId { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// IsOpportunity is a stored flag. Nothing here checks it against OrderId.
        /// </summary>
        public bool IsOpportunity { get; set; }

        public string ReasonDescription { get; set; }

    }


    /// <summary>
    /// One order line. It holds its own quantities, prices, discounts and taxes, plus copies of
    /// some fields of its order.
    /// </summary>
    public class OrderItemViewModel
    {
        public Int64 OrderItemId { get; set; }
        public string Terms { get; set; }
        public Int64 OrderId { get; set; }
        public Int64 ItemId { get; set; }
        public string ItemSKU { get; set; }
        /// <summary>
        /// PackSize and PackCount are decimals, while Packs and Pieces are Int32, and nothing here
        /// converts between them. DeliveredPacks, InvoicedPacks and AvailablePacks are decimals as
        /// well.
        /// </summary>
        public decimal PackSize { get; set; }
        public decimal PackCount { get; set; }
        public string ItemName { get; set; }
        public Int64 UnitId { get; set; }
        public string UnitName { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal ListPrice { get; set; }
        public Int64 PriceListId { get; set; }

        public decimal ExciseAmount { get; set; }
        public string Description { get; set; }
        public Int32 OrderItemStatusId { get; set; }
        /// <summary>
        /// Quantity, DamagedQuantity, InvoicedQty, DcQty, ReturnedQty, OrderItemPendingQty and
        /// AvailableQty are all stored separately. None is derived from the others, so whoever
        /// fills them must keep them consistent.
        /// </summary>
        public decimal Quantity { get; set; }
        public decimal DamagedQuantity { get; set; }
        public bool HideOnInvoice { get; set; }
        public bool ExchangeDC { get; set; }
        public Int32 Packs { get; set; }
        public Int32 Pieces { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal DeliveredPacks { get; set; }
        public string TariffNo { get; set; }
        /// <summary>
        /// DiscountPercent, DiscountValue, DiscountAmount and RowDiscount are separate values, and
        /// IsAfterTax is only a flag. How they combine into TaxTotal or RowTotal is not decided in
        /// this class.
        /// </summary>
        public decimal DiscountPercent { get; set; }
        public decimal DiscountValue { get; set; }
        public decimal DiscountAmount { get; set; }
        public string RefNo { get; set; }
        public Int64 TaxGroupId { get; set; }
        public string TaxGroupName { get; set; }
        public decimal TaxTotal { get; set; }
        /// <summary>
        /// RowTotal is stored and is not recalculated when Quantity, UnitPrice or the discounts
        /// change.
        /// </summary>
        public decimal RowTotal { get; set; }
        public bool IsEstConfirmed { get; set; }
        public bool IsAfterTax { get; set; }
        /// <summary>
        /// Order is a reference to an OrderViewModel and is null until set. OrderViewModel holds no
        /// item list, so these types cannot form a loop back to the line.
        /// </summary>
        public OrderViewModel Order { get; set; }

        public decimal InvoicedQty { get; set; }
        public decimal DcQty { get; set; }
        public decimal InvoicedPacks { get; set; }
        public decimal AvailableQty { get; set; }
        public decimal AvailablePacks { get; set; }
        public decimal ExpectedPrice { get; set; }
        public Int32 DeliveryDays { get; set; }
        /// <summary>
        /// OrderDate, OrderNo, OrganizationName, OrderTypeId and PortalCode repeat fields of the
        /// order. They are independent copies and can drift apart from Order.
        /// </summary>
        public DateTime OrderDate { get; set; }
        public string OrderNo { get; set; }
        public Int64 DiscountGroupId { get; set; }
        public string OrganizationName { get; set; }
        public string DiscountGroupName { get; set; }
        public decimal OrderItemPendingQty { get; set; }
        public decimal OptOutAmount { get; set; }
        public decimal RowOptOut { get; set; }
        public decimal ReturnedQty { get; set; }
        public Int32 OrderTypeId { get; set; }
        public bool IsFoc { get; set; }
        public bool IsBoMItem { get; set; }
        public Int64 MrpId { get; set; }
        public Int64 InventoryTypeId { get; set; }
        public Int32 StockJournalType { get; set; }
        public string PortalCode { get; set; }

        public Int64 LedgerId { get; set; }
        public string LedgerName { get; set; }
        public decimal RowDiscount { get; set; }

        public Int64 ItemRecDetailId { get; set; }
        public Int64 DcId { get; set; }
        public Int64 DcItemId { get; set; }
    }

    /// <summary>
    /// One order as a flat record. It overlaps OrderEditModel but differs in some property types.
    /// It has no nested addresses or order lines, and it adds fields such as CreatedByName,
    /// CreatedDate, IsLocked and OrdersCount.
    /// </summary>
    public class OrderViewModel
    {
        public Int64 OrderId { get; set; }
        /// <summary>
        /// IntegerPart is an Int32 kept apart from the string OrderNo. Nothing here derives one
        /// from the other.
        /// </summary>
        public Int32 IntegerPart { get; set; }
        public string OrderNo { get; set; }
        public string RefNo { get; set; }
        public string Notes { get; set; }
        public DateTime OrderDate { get; set; }
        public Int64 RenewalOpportunityId { get; set; }
        public Int32 OrderType { get; set; }
        public Int32 OrderTypeId { get; set; }
        /// <summary>
        /// VersionGuid is a Guid here, not text as in OrderEditModel.
        /// </summary>
        public Guid VersionGuid { get; set; }
        public DateTime DueDate { get; set; }
        public Int64 SpocId { get; set; }
        public string OpportunityTypeName { get; set; }
        public string OpportunitySubTypeName { get; set; }
        public string MarketingProgramName { get; set; }
        public string EMLocalMarketingProgramName { get; set; }
        public string DistributorMarketingProgram { get; set; }
        public string OpportunityName { get; set; }
        public Int64 OpportunityTypeId { get; set; }
        public Int64 OpportunitySubType { get; set; }
        public Int64 ContactId { get; set; }
        public string SpocName { get; set; }
        public string SpocAliasName { get; set; }
        public Int64 OrganizationId { get; set; }
        public string OrganizationName { get; set; }
        public string OrganizationAliasName { get; set; }
        public string CreatedByName { get; set; }
        public Int64 BillingAddressId { get; set; }
        public Int64 OrderStatusId { get; set; }
        public Int32 OrderStatus { get; set; }
        public Int64 SalesPersonId { get; set; }
        public string SalesPersonName { get; set; }
        public decimal TotalAmount { get; set; }
        public string SystemNotes { get; set; }
        public Int64 ShippingAddressId { get; set; }
        public string ShippingAddressName { get; set; }
        public string DeliveryMethodName { get; set; }
        public Int64 DeliveryMethodId { get; set; }
        public Int64 PortalId { get; set; }
        public Int64 LobId { get; set; }
        public string LobName { get; set; }
        public string OrderName { get; set; }
        public decimal SuccessProbability { get; set; }
        public DateTime CloseDate { get; set; }
        public DateTime ExpiryDate { get; set; }
        public Int64 OrderStageId { get; set; }
        public string ContactName { get; set; }
        public DateTime RefDate { get; set; }
        /// <summary>
        /// EstValidDate is a string, unlike the other dates on this class, so no date checks apply
        /// to it.
        /// </summary>
        public string EstValidDate { get; set; }
        public Int32 OrderModeId { get; set; }
        public Int32 OrderMode { get; set; }
        public string RefId { get; set; }
        public decimal PaymentAmount { get; set; }
        public DateTime PaymentDate { get; set; }
        public Int64 PriceCodeId { get; set; }
        public DateTime InvoicedDate { get; set; }
        public Int64 InvoicedBy { get; set; }
        public DateTime DecidedDate { get; set; }
        public Int64 DecidedBy { get; set; }
        public Int64 PaymentId { get; set; }
        public bool PriorityOrder { get; set; }
        public bool AdvanceOrder { get; set; }
        public DateTime AdvanceOrderDate { get; set; }
        public bool FutureOrder { get; set; }
        public DateTime FutureOrderDate { get; set; }
        public Int32 RecurTenure { get; set; }
        public Int32 RecurTenureTypeId { get; set; }
        public Int32 RecurIterations { get; set; }
        public string Description { get; set; }
        public Int64 RefOrderId { get; set; }
        public Int64 ApplicationTypeId { get; set; }
        public decimal Volume { get; set; }
        public Int64 ProformaInvoiceId { get; set; }
        /// <summary>
        /// OpportunityItems is the only list on this model. It is null until assigned.
        /// </summary>
        public List<OpportunityItemViewModel> OpportunityItems { get; set; }


        public decimal DiscountAmount { get; set; }
        public decimal TaxAmount { get; set; }

        public Int64 AppKeyId { get; set; }
        public string StageName { get; set; }
        public string StageShortCode { get; set; }
        public string StageColorCode { get; set; }

        public Int64 TemplateId { get; set; }
        public DateTime ProposedDeliveryDate { get; set; }
        public DateTime ExpectedDeliveryDate { get; set; }

        public Int64 PaymentTermId { get; set; }
        public string PaymentTermCode { get; set; }
        public string PaymentTermName { get; set; }
        public string InvoiceScheduleName { get; set; }
        public bool IsTaxInclusive { get; set; }
        public Int64 ConsultantId { get; set; }
        /// <summary>
        /// RefGuid is nullable here, so a missing reference can be expressed as null, unlike in
        /// OrderEditModel.
        /// </summary>
        public Guid? RefGuid { get; set; }
        public DateTime CreatedDate { get; set; }
        public Int64 EMLocalMarketingProgramId { get; set; }
        public Int64 MarketingProgramId { get; set; }
        public Int64 OrdersCount { get; set; }
        public decimal ScrapDiscountAmount { get; set; }
        public decimal TotalAdvanceBalanceAmount { get; set; }

        public Int32 PaymentMethodId { get; set; }
        public string PaymentMode { get; set; }
        public Int64 PortalGroupId { get; set; }
        public string OrderTypeName { get; set; }
        public string SpocPhoneNumber { get; set; }
        public string SalesPersonPhoneNumber { get; set; }
        public decimal SalesReturnQuantity { get; set; }
        public decimal AveragePrice { get; set; }
        public decimal DiscountValue { get; set; }
        public string ConsultantName { get; set; }
        public string BillingAddressName { get; set; }
        public string PriceCodeName { get; set; }

        /// <summary>
        /// IsSystemLocked and IsLocked are two independent flags. Nothing in these classes stops
        /// edits when either one is set.
        /// </summary>
        public bool IsSystemLocked { get; set; }
        public bool IsLocked { get; set; }

        public decimal DistributorYearlyGrossMargin { get; set; }
        public decimal EstimatedYearlyConsumpton { get; set; }

        public decimal FlagshipVolume { get; set; }
        public decimal PremiumVolume { get; set; }
        public decimal StandardVolume { get; set; }
        public decimal OEMVolume { get; set; }
        public decimal GreaseVolume { get; set; }
        public Int64 VolumeUnitMeasure { get; set; }
        public string VolumeUnitMeasureName { get; set; }
        public string RenewalOpportunityName { get; set; }
        public Int32 OrgRefStatusId { get; set; }

        public Int64 DramedexObjectiveId { get; set; }
        public string DramedexObjective { get; set; }
        public bool FlaggedForDeletion { get; set; }
        public string RemoteId { get; set; }

        public Int64 LeadSourceId { get; set; }
        public Int64 LeadSourceEbId { get; set; }
        /// <summary>
        /// LeadSourceEBContactId has no counterpart in OrderEditModel, so copying an edit model
        /// into this one leaves it at zero.
        /// </summary>
        public Int64 LeadSourceEBContactId { get; set; }
        public string LeadSourceEbName { get; set; }
        public string LeadSourceName { get; set; }
        public bool IsPointsOrder { get; set; }
    }
    #endregion
}
