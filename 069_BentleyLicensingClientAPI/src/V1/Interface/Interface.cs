/*
 * Declares the COM-visible contract of a licensing client: dual interfaces whose members carry
 * fixed dispatch IDs, one IUnknown-only callback interface, and a static class of integer event
 * constants. Data-carrying interfaces such as IProduct, IClientAttributeCollection,
 * IBatchLicenseInfo and IPeekEntitlementInfo are passed into IServiceClient methods, which return
 * status objects, enum codes, plain values or SAFEARRAYs of interface pointers. ILicensingEvents
 * is the callback shape handed to AddClientEventListener and RemoveClientEventListener. Each Guid
 * attribute fixes the interface ID that COM clients query for, and member order plus DispIds form
 * the binary contract, so none of them can change without breaking compiled clients.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Licensing.Client.API.V1.Interface
{
    /// <summary>
    /// A read-write property in a dual interface exposes a get and a put accessor under one DispId,
    /// told apart by the invoke flag, so these six properties use IDs 1 to 6. BatchStartLicense
    /// takes an array of this interface and returns one, so the same shape carries both the request
    /// and the per-product result.
    /// </summary>
    [Guid("E3FF085C-4BEE-4E57-AB53-C195EA6BA07C"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IBatchLicenseInfo
    {
        [DispId(1)]
        int ProductId { get; set; }

        [DispId(2)]
        string Features { get; set; }

        [DispId(3)]
        string Version { get; set; }

        [DispId(4)]
        int LicenseStatus { get; set; }

        [DispId(5)]
        Guid usageId { get; set; }

        [DispId(6)]
        int LicenseType { get; set; }
    };

    [Guid("D674A92F-2F77-4C65-9768-18B551D46BE4"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICheckout
    {
        [DispId(1)]
        Guid ImsId { get; set; }

        [DispId(2)]
        int ProductId { get; set; }

        [DispId(3)]
        string FeatureString { get; set; }

        [DispId(4)]
        string PolicyJwt { get; set; }

        /// <summary>
        /// DateTime crosses COM as an OLE Automation DATE, which is a double, so it holds less
        /// precision than DateTime's ticks and a round trip can lose sub-millisecond detail.
        /// </summary>
        [DispId(5)]
        DateTime ExpirationDate { get; set; }

        [DispId(6)]
        string Version { get; set; }

        [DispId(7)]
        string Machine { get; set; }
    }

    /// <summary>
    /// Only getters are declared, so COM clients see propget entries for Key, Value and Metadata
    /// and cannot assign them through this interface; the values come from whichever object
    /// implements it, such as one passed to AddOrUpdate.
    /// </summary>
    [Guid("D47745E7-E208-458E-BC01-513DDEBC1BAD"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IClientAttribute
    {
        [DispId(1)]
        string Key { get; }

        [DispId(2)]
        string Value { get; }

        [DispId(3)]
        string Metadata { get; }
    }

    /// <summary>
    /// Combines five fixed platform properties with a keyed set of free-form attributes that is
    /// managed only through the methods with DispIds 6 to 12.
    /// </summary>
    [Guid("FB660247-8335-4F61-B3B2-0E7EF01B8599"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IClientAttributeCollection
    {
        [DispId(1)]
        string OSVersion { get; set; }
        [DispId(2)]
        Architecture Architecture { get; set; }
        [DispId(3)]
        string Locale { get; set; }
        [DispId(4)]
        PlatformType PlatformType { get; set; }
        [DispId(5)]
        string PlatformVersion { get; set; }

        /// <summary>
        /// COM has no overloading: the distinct DispIds 6 and 7 keep the two AddOrUpdate members
        /// apart for late-bound callers, and type library export gives the second one a decorated
        /// name.
        /// </summary>
        [DispId(6)]
        bool AddOrUpdate(IClientAttribute clientAttribute);
        [DispId(7)]
        bool AddOrUpdate(string key, string value, string metadata);
        [DispId(8)]
        bool Remove(string key);
        [DispId(9)]
        void Clear();
        [DispId(10)]
        int Count();
        [DispId(11)]
        IClientAttribute GetClientAttribute(string attributeKey);
        /// <summary>
        /// With no MarshalAs, a string array in a COM interface is marshaled as a SAFEARRAY of BSTR
        /// by default.
        /// </summary>
        [DispId(12)]
        string[] GetClientAttributeKeys();
    }

    [Guid("8966C850-B4EF-4F55-BD35-92C8CB6C8A96"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFeatureUserData
    {
        [DispId(1)]
        string Key { get; }

        [DispId(2)]
        string Value { get; }
    }

    [Guid("15A8682F-D556-4125-BFA7-0CDE349350CD"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILicenseAPIException
    {
        [DispId(1)]
        int GetErrorCode();
        [DispId(2)]
        string GetErrorMessage();
    }

    [Guid("0B51A3FF-5F9E-4513-BCBE-C470CBFD1D17"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILicenseStatus
    {
        [DispId(1)]
        LicenseStatusCode Code { get; }
        [DispId(2)]
        string Message { get; }
    };

    /// <summary>
    /// Declared InterfaceIsIUnknown, unlike every other interface here, so it has no IDispatch
    /// side: implementers are called only through the vtable, and a client that relies on late
    /// binding alone cannot implement it. That is also why EventRaised carries no DispId.
    /// </summary>
    [Guid("FEC98CEA-0948-420E-B476-DA195B0E1B20"),ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ILicensingEvents
    {
        /// <summary>
        /// eventId is a plain int and data an unstructured string, so the meaning of each call
        /// rests wholly on the integer value the caller and implementer agree on.
        /// </summary>
        void EventRaised(int eventId, string data);
    }

    /// <summary>
    /// Used as both input and output of PeekEntitlementBatch and PeekEntitlementServerBatch, so the
    /// four read-write properties act as request fields going in and result fields coming back.
    /// </summary>
    [Guid("DDD29D50-AF73-4948-AD7A-AA7B27160F67"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPeekEntitlementInfo
    {
        [DispId(1)]
        int ProductId { get; set; }
        [DispId(2)]
        string Features { get; set; }
        [DispId(3)]
        string Version { get; set; }
        [DispId(4)]
        int LicenseType { get; set; }
    };

    [Guid("F8DDFB9A-ABA2-41AE-BF6D-3472622B5D99"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IProduct
    {
        [DispId(1)]
        int Id { get; set; }
        [DispId(2)]
        string FeatureString { get; set; }
        [DispId(3)]
        string Version { get; set; }
        [DispId(4)]
        string Name { get; set; }
        [DispId(5)]
        int Status { get; set; }
    }

    [Guid("78968B59-D35D-4517-BA0B-DD1B6DCF3464"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IProjectStatus
    {
        [DispId(1)]
        LicenseStatusCode Code { get; }
        [DispId(2)]
        string Message { get; }
        [DispId(3)]
        Guid UsageId { get; }
    }

    /// <summary>
    /// The object set through SetProxyInformation and the one returned by GetProxyInformation share
    /// this shape, so every field is read-write.
    /// </summary>
    [Guid("14ECFE60-A109-476C-8AC6-6288CC5AF452"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IProxyInfo
    {
        [DispId(1)]
        OptionalBool UseProxy { get; set; }
        [DispId(2)]
        string ProxyName { get; set; }
        [DispId(3)]
        OptionalBool NeedsAuthentication { get; set; }
        [DispId(4)]
        string Username { get; set; }
        [DispId(5)]
        string Password { get; set; }
        [DispId(6)]
        OptionalBool UseSystemProxy { get; set; }
        [DispId(7)]
        OptionalBool UseDefaultCredentials { get; set; }
    };

    /// <summary>
    /// DispIds run from 5 to 125 with gaps, for example 6, 19, 20 and 62 are absent. Late-bound
    /// callers bind to these numbers and early-bound callers to the vtable order, so existing IDs
    /// must never be renumbered or reused, and new members have to go at the end.
    /// </summary>
    [Guid("217173F6-D863-46CC-9BA4-87029777CC14"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IServiceClient
    {
        /// <summary>
        /// This bool return has no MarshalAs, so it uses the COM default VARIANT_BOOL, two bytes
        /// with true as -1, while members such as TryPolicyRefresh force U1, one byte with true as
        /// 1. A native implementer must match the width of each member separately.
        /// </summary>
        [DispId(5)]
        bool IsCheckedOutLicense(IProduct product, string hostName);

        [DispId(7)]
        void SetCredentials(string tokenXml);

        [DispId(8)]
        Architecture GetComputerArchitecture();

        [DispId(9)]
        string GetMachineName();

        [DispId(10)]
        string GetMachineSID(string hostName);

        [DispId(11)]
        string GetMachineUserName();

        [DispId(12)]
        string GetMachineUserSID(string userName);

        [DispId(13)]
        bool IsTerminalServerOrCitrixRunning();

        [DispId(14)]
        void SetProxyInformation(IProxyInfo proxyInfo);

        [DispId(15)]
        IProxyInfo GetProxyInformation(string handshake);

        [DispId(16)]
        bool IsLicenseServiceInstalled();

        [DispId(17)]
        bool IsRunning();

        [DispId(18)]
        void StartLicenseService();

        [DispId(21)]
        void SetLoggingLevel(ServiceLogLevel level);

        /// <summary>
        /// The managed int is marshaled as an unsigned 32-bit value, so a native result of
        /// 0x80000000 reads in C# as -2147483648; any result above int.MaxValue comes back
        /// negative.
        /// </summary>
        [DispId(27)]
        [return: MarshalAs(UnmanagedType.U4)]
        int UploadPolicyFileAsString(string policyFileContents);

        [DispId(28)]
        Guid GetSessionId();

        [DispId(30)]
        Guid GetUserId();

        [DispId(37)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool TryPolicyRefresh();

        [DispId(39)]
        int MaxLogFileDurationInMinutes();

        [DispId(40)]
        Guid[] GetActiveUsageIds(int goBackInMinutes);

        [DispId(41)]
        string GetProductName(int productId);

        /// <summary>
        /// nint is pointer-sized, so the window handle keeps its full width in both 32- and 64-bit
        /// processes. StartLicenseStatus is a class type, and MarshalAs(Interface) makes it travel
        /// as a COM interface pointer instead of being copied by value.
        /// </summary>
        [DispId(42)]
        [return: MarshalAs(UnmanagedType.Interface)]
        StartLicenseStatus StartLicense(nint parentWindowHandle, IProduct product, IClientAttributeCollection attributes, Guid projectId);

        /// <summary>
        /// Takes a usage Guid, the same kind of value IStartLicenseStatus exposes as UsageId.
        /// </summary>
        [DispId(43)]
        bool StopLicense(Guid usageId);

        [DispId(44)]
        [return: MarshalAs(UnmanagedType.Interface)]
        StartLicenseStatus StartLicenseOnBehalfOf(nint parentWindowHandle, IProduct product, IClientAttributeCollection attributes, Guid projectGuid, string userName, Guid imsId, string hostName);

        [DispId(45)]
        bool StopLicenseOnBehalfOf(Guid usageId);

        [DispId(46)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ProjectStatus StartProject(Guid usageId, Guid projectId);

        [DispId(47)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ProjectStatus StopProject(Guid usageId);

        [DispId(48)]
        bool IsConfiguredNonProductionMode(int productId);

        [DispId(49)]
        LicenseStatusCode GetProductLicenseStatus(IProduct product);

        /// <summary>
        /// Marshaled as a signed 64-bit integer, matching the managed long exactly.
        /// </summary>
        [DispId(50)]
        [return: MarshalAs(UnmanagedType.I8)]
        long GetExpirationDate(int productId, string version, string features);

        [DispId(51)]
        int GetDaysUntilDisabled(int productId, string features);

        [DispId(52)]
        LicenseType GetLicenseType(int productId, String version, String features);

        [DispId(53)]
        string GetCurrentCulture();

        [DispId(54)]
        Guid GetOrganizationId();

        [DispId(55)]
        string GetOrganizationName();

        [DispId(56)]
        string GetCurrentUserName();

        [DispId(57)]
        string GetActivatedCountry();

        [DispId(58)]
        string[] GetFeatureList(int productId);

        [DispId(59)]
        LicenseStatusCode GetStatus(int productId, string featureStrings);

        /// <summary>
        /// The explicit U4 matches the default for uint; CheckOutOnBehalfOf declares a uint with no
        /// attribute and gets the same 32-bit unsigned width.
        /// </summary>
        [DispId(60)]
        int CheckOutLicense(int productId, string version, string features, [MarshalAs(UnmanagedType.U4)]uint daysUntil);

        [DispId(61)]
        void CheckInLicense(int productId, string version, string features);

        /// <summary>
        /// Each element travels as an IUnknown pointer, so a native caller receives IUnknown
        /// pointers and must query each one for the item interface before using it.
        /// </summary>
        [DispId(63)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]
        IAvailableLicenseItem[] GetAllAvailableLicensesList();

        [DispId(64)]
        void AddClientEventListener(ILicensingEvents connectClientEventListener);

        [DispId(65)]
        void RemoveClientEventListener(ILicensingEvents connectClientEventListener);

        /// <summary>
        /// The incoming array is a SAFEARRAY of IUnknown, so each IProduct element is passed as a
        /// bare IUnknown pointer and a native caller must fill it that way.
        /// </summary>
        [DispId(66)]
        void SetRelatedProducts([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]IProduct[] products);

        [DispId(67)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool UpdateWindowHandle(Guid usageId, nint parentWindowHandle);

        [DispId(68)]
        IProduct ImportReservedPolicy(string policyJwtAsString);

        [DispId(69)]
        void ConnectionClientAvailable(IProduct product, Guid usageId, Guid userId);

        [DispId(70)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]
        IProduct[] GetStartedProducts();

        [DispId(71)]
        string GetInstallLocation();

        [DispId(72)]
        string CheckOutOnBehalfOf(int productId, string version, string features, string imsId, uint daysUntil);

        [DispId(73)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsUserAdmin();

        /// <summary>
        /// The return is forced to a one-byte U1, but the bool parameter canQueryCrossUlt has no
        /// attribute and so goes as a two-byte VARIANT_BOOL; both widths appear in the same
        /// signature.
        /// </summary>
        [DispId(74)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool RegisterServer(Guid imsId, int accountId, string countryIso, bool canQueryCrossUlt, string accessKey);

        [DispId(75)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool ActivateServerProduct(IProduct product);

        [DispId(76)]
        [return: MarshalAs(UnmanagedType.Interface)]
        StartLicenseStatus StartServerLicense(IProduct product, IClientAttributeCollection attributes);

        [DispId(77)]
        [return: MarshalAs(UnmanagedType.Interface)]
        StartLicenseStatus LogServerUsageForUser(IProduct product, Guid imsId, IClientAttributeCollection attributes);

        [DispId(78)]
        LicenseStatusCode CheckServerLicenseForUser(int productId, Guid imsId);

        [DispId(79)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsServerModeEnabled();

        [DispId(80)]
        int UpdateUsageEndTime(int productId, Guid usageId);

        /// <summary>
        /// Explicitly a SAFEARRAY of BSTR, the same layout string arrays already get by default
        /// elsewhere in this interface.
        /// </summary>
        [DispId(81)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        string[] GetCheckoutFeatureList(int productId, string version);

        [DispId(82)]
        string GetLicenseToolPath();

        [DispId(83)]
        void LogComment(string comment);

        [DispId(84)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsHHProduct(int productId);

        /// <summary>
        /// showGui is forced to one byte here, unlike the unattributed bool parameters elsewhere,
        /// and the string result is returned as a BSTR.
        /// </summary>
        [DispId(85)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetFeatureLevelString(int productId, [MarshalAs(UnmanagedType.U1)] bool showGui);

        [DispId(86)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool StopServerLicense(Guid usageId);

        [DispId(87)]
        [return: MarshalAs(UnmanagedType.Interface)]
        StartLicenseStatus ActivateClientSideSession(IProduct product, Guid imsId, IClientAttributeCollection attributes);

        [DispId(88)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool StopUsageForProcess(int processId);

        [DispId(89)]
        LicenseStatusCode CheckServerLicenseForUser2(int productId, string version, string features, Guid imsId);

        [DispId(90)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool CheckInLicenseWithResult(int productId, string version, string features);

        [DispId(91)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string CheckInLicenseWithFullResult(int productId, string version, string features);

        [DispId(92)]
        LicenseType PeekEntitlement(int productId, string version, string features);

        [DispId(93)]
        int InstalledServerProductCount();

        [DispId(94)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool TrackServerProductInstall(int productID);

        [DispId(95)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool TrackServerProductUninstall(int productID);

        [DispId(96)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool DoesServiceSessionSupportGui();

        [DispId(97)]
        LicenseStatusCode GetStatusServerProduct(int productId, string featureStrings);

        [DispId(98)]
        [return: MarshalAs(UnmanagedType.Interface)]
        StartLicenseStatus StartLicenseForProject(nint parentWindowHandle, IProduct product, IClientAttributeCollection attributes, Guid projectId);

        [DispId(99)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool CreateNamedAccessKey(string accessKeyName, Guid imsId, int accountId, string countryIso, bool canQueryCrossUlt, string accessKey);

        [DispId(100)]
        [return: MarshalAs(UnmanagedType.Interface)]
        StartLicenseStatus StartApplicationForProject(string accessKeyName, nint parentWindowHandle, IProduct product, IClientAttributeCollection attributes, Guid projectId);


        [DispId(101)]
        [return: MarshalAs(UnmanagedType.Interface)]
        StartLicenseStatus StartApplication(string accessKeyName, nint parentWindowHandle, IProduct product, IClientAttributeCollection attributes, Guid projectId);

        [DispId(102)]
        LicenseStatusCode NamedKeyCheckServerLicenseForUser(string accessKeyName, int productId, string version, string features, Guid imsId, Guid projectId);

        [DispId(103)]
        LicenseType PeekEntitlementServer(int productId, string version, string features, string accessKeyName);

        [DispId(104)]
        void LicenseSimulatorShutdownProduct(int productId);

        [DispId(105)]
        LicenseType GetLicenseTypeNamedAccessKey(int productId, string version, string features, string accessKeyName, Guid projectId);

        [DispId(106)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool HasCustomProxy();

        [DispId(107)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool ProxyUsesDefaultCredentials();

        [DispId(108)]
        LicenseType GetLicenseTypeWithPath(int productId, string version, string features, string dllpath);

        [DispId(109)]
        LicenseType GetLicenseTypeNamedAccessKeyWithPath(int productId, string version, string features, string dllpath, string accessKeyName, Guid projectId);

        [DispId(110)]
        [return: MarshalAs(UnmanagedType.Interface)]
        StartLicenseStatus StartLicenseWithPath(nint parentWindowHandle, IProduct product, IClientAttributeCollection attributes, Guid projectId, string dllpath);

        [DispId(111)]
        [return: MarshalAs(UnmanagedType.Interface)]
        StartLicenseStatus NamedLogServerUsageForUser(string accessKeyName, IProduct product, Guid imsId, IClientAttributeCollection attributes, Guid projectId);

        [DispId(112)]
        [return: MarshalAs(UnmanagedType.Interface)]
        StartLicenseStatus NamedActivateClientSideSession(string accessKeyName, IProduct product, Guid imsId, IClientAttributeCollection attributes, Guid projectId);

        [DispId(113)]
        Guid GetNamedAccessKeyIMS(string accessKeyName);

        [DispId(114)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsNamedKeySystemProcess();

        [DispId(115)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool SetOIDC(string token);

        [DispId(116)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool SetSAML(string token);

        /// <summary>
        /// The optional parameters are compile-time constants inserted at each C# call site, so
        /// changing a default here has no effect on callers built earlier until they are
        /// recompiled.
        /// </summary>
        [DispId(117)]
        [return: MarshalAs(UnmanagedType.Interface)]
        StartLicenseStatus LogServerUsageForUser2(IProduct product, string username, string clientMachineName, Guid imsId, IClientAttributeCollection attributes, Guid projectId = default(Guid), string accessKeyName = "");

        [DispId(118)]
        [return: MarshalAs(UnmanagedType.Interface)]
        StartLicenseStatus LogServerUsageForLegacyUser(IProduct product, string username, string clientMachineName, IClientAttributeCollection attributes, string accessKeyName = "");

        [DispId(119)]
        [return: MarshalAs(UnmanagedType.Interface)]
        StartLicenseStatus LogServerUsageForUserWithOIDC(IProduct product, string username, string clientMachineName, string token, IClientAttributeCollection attributes, Guid projectId = default(Guid), string accessKeyName = "");

        [DispId(120)]
        [return: MarshalAs(UnmanagedType.Interface)]
        StartLicenseStatus LogServerUsageForUserWithSAML(IProduct product, string username, string clientMachineName, string token, IClientAttributeCollection attributes, Guid projectId = default(Guid), string accessKeyName = "");

        /// <summary>
        /// The ResetAll parameter has no MarshalAs and goes as VARIANT_BOOL, while the return is
        /// forced to one byte.
        /// </summary>
        [DispId(121)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool TryPolicyReset(bool ResetAll = false);

        /// <summary>
        /// Both the argument and the result are SAFEARRAYs of IUnknown; the element type is the
        /// same, so a caller can read results with the same interface it used to build the request.
        /// </summary>
        [DispId(122)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]
        IPeekEntitlementInfo[] PeekEntitlementBatch([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] IPeekEntitlementInfo[] peekEntitlements);

        [DispId(123)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]
        IPeekEntitlementInfo[] PeekEntitlementServerBatch([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] IPeekEntitlementInfo[] peekEntitlements, string accessKeyName);

        /// <summary>
        /// attributes is marked as an explicit interface pointer, the product array goes as a
        /// SAFEARRAY of IUnknown, and dllPaths is one string for the whole batch rather than one
        /// for each product.
        /// </summary>
        [DispId(124)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]
        IBatchLicenseInfo[] BatchStartLicense(nint parentWindowHandle, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]IBatchLicenseInfo[] products, [MarshalAs(UnmanagedType.Interface)] IClientAttributeCollection attributes,Guid projectId, string dllPaths);

        [DispId(125)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool HasCheckout(IProduct product);
    };

    /// <summary>
    /// Uses the same DispIds 1 to 3 for Code, Message and UsageId as IProjectStatus, so a
    /// late-bound caller reading by ID can treat both alike, though they remain separate interfaces
    /// with different Guids.
    /// </summary>
    [Guid("5B410780-2147-4356-869A-63D56C8BA141"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IStartLicenseStatus
    {
        [DispId(1)]
        LicenseStatusCode Code { get; }
        [DispId(2)]
        string Message { get; }
        [DispId(3)]
        Guid UsageId { get; }
    };

    
    /// <summary>
    /// Constants rather than an enum; as const fields they are copied into each caller at compile
    /// time, so changing a value needs every caller rebuilt.
    /// </summary>
    public static class LicensingEvent
    {
            /// <summary>
            /// The only negative value; the remaining constants run from 0 to 8 with no gaps and no
            /// duplicates.
            /// </summary>
            public const int ReRegisterEvent = -1;
            public const int LiveUsagePostingOccured = 0;
            public const int DeferredUsagePostingOccured = 1;
            public const int UsagePostingErrorOccured = 2;
            public const int ShutdownProduct = 3;
            public const int CCStartup = 4;
            public const int CCShutdown = 5;
            public const int CCLogin = 6;
            public const int CCLogout = 7;
            public const int CCFeatureTrack = 8;
    }
}
