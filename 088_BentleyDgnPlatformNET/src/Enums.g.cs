using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Bentley.DgnPlatformNET
{
    /// <remarks>Defines typed bitmask operations</remarks>
    public enum BitmaskOperation
        {
        None=0,
        Or=1,
        And=2,
        Xor=3,
        OrNot=4,
        AndNot=5,
        }

    public enum BrickBondType
        {
        Running=0,
        Stack=1,
        OneThirdRunning=2,
        Flemish=3,
        Common=4,
        Dutch=5,
        English=6,
        }

    public enum CellLibraryType
        {
        Graphic=0,
        Menu=1,
        CBMenu=2,
        MatrixMenu=4,
        Point=7,
        Block=101,
        Parametric=8,
        }

    /// <remarks>Defines characteristics of a cell that are used when it is placed.</remarks>
    [Flags]
    public enum CellPlacementOptions
        {
        None=0,
        CanBePlacedAsCell=0x0001,
        CanBePlacedAsAnnotationCell=0x0002,
        CanBePlacedAsPointCell=0x0004,
        CanBePlacedAsParametricCell=0x0008,
        }

    public enum CellularType
        {
        Round=0,
        Angular=1,
        }

    public enum CharacterSpacingType
        {
        Absolute=0,
        FixedWidth=1,
        Factor=2,
        }

    public enum CheckerType
        {
        Square=0,
        Cube=1,
        }

    public enum ColorSource
        {
        Element=0,
        ByLevel=1,
        ByCell=2,
        }

    [Flags]
    public enum ColorSupports
        {
        None=0x0001,
        Indexed=0x0002,
        Rgb=0x0004,
        ColorBook=0x0008,
        GradientFill=0x0020,
        NoByLevel=0x0040,
        NoByCell=0x0080,
        }

    public enum ColorType
        {
        None=0,
        Indexed=1,
        Rgb=2,
        ColorBook=3,
        GradientFill=4,
        Grayscale=5,
        }

    /// <remarks>Enumerates the mode in which an element may operate as component of a complex definition. </remarks>
    public enum ComponentMode
        {
        None=0,
        Innermost=1,
        NormalChild=3,
        SharedChild=4,
        }

    public enum DeleteDgnECInstanceStatus
        {
        Success=0,
        FileReadOnly=1,
        ProviderDoesNotSupportDelete=2,
        UnableToParseInstanceId=3,
        InvalidProviderId=4,
        InvalidOrDeletedElement=5,
        UnableToLocateInstance=6,
        SchedulingDeleteNotSupportedByProvider=7,
        Error=0x8000,
        }

    /// <remarks>Defines success or error codes used by dependencies extension.</remarks>
    public enum DependencyStatus
        {
        Success=0,
        ErrorCallbackError=0x8000,
        ErrorMaxIterations=-1001,
        ErrorMissingCallback=-1002,
        ErrorReferenceToTentative=-1003,
        ErrorDisabled=-1004,
        ErrorSuspended=-1005,
        ErrorRecursive=-1006,
        }

    public enum DesignHistoryError
        {
        NoError=0,
        NoChanges=0x16001,
        NotDgnFile=0x16002,
        CacheNotFound=0x16003,
        PermissionDenied=0x16004,
        MissingLevel=0x16005,
        DgnFileNotFound=0x16006,
        InvalidRevisionNumber=0x16007,
        HasNewFeatures=0x16008,
        DuplicateTag=0x16009,
        TagNotFound=0x1600A,
        TagNotRevision=0x1600B,
        BackwardCompatibility=0x1600C,
        RevisionNotFound=0x1600D,
        ForwardCompatibility=0x1600E,
        NeedsCommit=0x1600F,
        Corrupt=0x16010,
        }

    public enum DgnAttachmentLocateStatus
        {
        LocateOn=0,
        LocateOff=1,
        ParentLocateOff=2,
        NoLocateRights=3,
        ParentNoLocateRights=4,
        }

    public enum DgnDrawMode
        {
        Normal=0,
        Erase=1,
        Hilite=2,
        TempDraw=3,
        Flash=11,
        }

    public enum DgnFileChanges
        {
        Abandon=0,
        Save=1,
        FullSave=2,
        }

    public enum DgnFileOpenMode
        {
        /// <summary>
        /// no open mode
        /// </summary>
        None=0,
        /// <summary>
        /// open the file in read-only mode
        /// </summary>
        ReadOnly=1,
        /// <summary>
        /// open the file in read-write mode
        /// </summary>
        ReadWrite=2,
        /// <summary>
        /// open the file in read-write mode if possible, else read only
        /// </summary>
        PreferableReadWrite=3,
        }

    public enum DgnFileStatus
        {
        Success=0,

        SharingViolation=0x13003,
        AccessViolation=0x13004,
        AlreadyOpen=0x13005,
        FileAlreadyExists=0x13006,
        BadFileName=0x13007,
        UnrecognizedFormat=0x13008,
        VersionMismatch=0x13009,
        TooManyOpenFiles=0x13010,
        FileNotFound=0x13011,
        OpenCanceled=0x13012,
        UnknownError = 0x8000,
        BadFile=0x13014,
        DwgBadFile=0x13027,
        DwgCannotOpenSeed=0x13028,
        UnableToLoadInterface=0x13016,
        UnableToOpenSeed=0x13017,
        DwgInvalidSeed=0x13018,
        InvalidOperationForNestedFile=0x13019,
        InvalidOperationForNonNestedFile=0x13020,
        IsEncrypted=0x13021,
        CorruptFile=0x13022,
        FileHasNewFeatures=0x13023,
        SaveToPerformed=0x13024,
        InsecureEnvironment=0x13026,

        NotLoaded=0x14001,
        NotOpen=0x14002,
        AlreadyLoaded=0x14003,
        HasChanges=0x14005,
        BadArg=0x14006,
        ReadError=0x14007,
        WriteError=0x14008,
        CompressionError=0x14009,

        ModelAlreadyLoaded= 0x14010,
        UnknownFormat= 0x14011,
        NotOpenForWrite=  0x14012,
        NoSuchModel= 0x14013,
        NotLocked=  0x14014,
        UnableToImportSeed=  0x14015,
        ModelLoadError= 0x14016,
        RenameError=  0x14017,
        CopyError=  0x14018,
        ModelNotFilled=  0x14019,
        NoModel=  0x14020,
        RightNotGranted=  0x14022,
        PasswordAlreadyUsed=  0x14023,
        CertificatePurpose=  0x14024,
        NeverWritable= 0x14025,

        BadName=0x12001,
        NotOpened=0x12002,
        EndOfDgn= 0x12003,
        OutOfData=0x12004,
        BadWordsToFollow=0x12005,

        AlreadyExists=0x25001,
        DoesNotExist=0x25002,
        CannotCreate=0x25003,
        NotEmpty=0x25004,
        IllegalName=0x25005,
        CannotDeleteFile=0x25006,
        CannotDeleteDir=0x25007
        }

    /// <remarks>Allows caller to distinguish between the various possible font types.</remarks>
    public enum DgnFontType
        {
        None=0,
        Rsc=1,
        TrueType=2,
        Shx=3,
        }

    public enum DgnHandlersStatus
        {
        Success=0,
        BadElement=-105,
        FileReadonly=-108,
        WriteInhibit=-110,
        BadArg=-126,
        UserAbort=-144,
        ElementTooLarge=-159,
        LinkageNotFound=-160,
        AlreadyExists=-194,
        NoModel=-205,
        NotComplexHeader=-220
        }

    public enum DgnLineSpacingType
        {
        Exact=0,
        Automatic=1,
        ExactFromLineTop=2,
        AtLeast=3,
        }

    internal enum DgnLinkActionProgress
        {
        Invalid=0,
        PreChange=1,
        PostChange=2,
        }

    internal enum DgnLinkActionType
        {
        Invalid=0,
        Action=1,
        Undo=2,
        Redo=3,
        }

    internal enum DgnLinkAddChildStatus
        {
        Success=0,
        GeneralError=1,
        DuplicateChild=2,
        }

    internal enum DgnLinkChangeType
        {
        Invalid=0,
        Add=1,
        Delete=2,
        Modify=3,
        }

    internal enum DgnLinkTreeKey
        {
        Invalid=0,
        Project=1,
        Bookmarks=2,
        Annotation=3,
        SheetIndex=4,
        }

    public enum DgnModelRefType
        {
        None=0,
        Root=1,
        PrimaryRef=2,
        Proxy=4,
        NonModel=7,
        Transient=8,
        }

    public enum DgnModelStatus
        {
        Success=0,

        ReadOnly=0x11001,
        BadElement=0x11002,
        BadRequest=0x11003,
        OutOfMemory=0x11004,
        ElementNotFound=0x11005,
        BadModelPtr= 0x11006,
        IdNotFound= 0x11008,
        IdExists= 0x11009,
        InvalidId= 0x1100a,
        CircularDependency= 0x1100b,
        NotEnabled=  0x1100c,
        ComplexComponent=  0x1100d,
        WrongElementId=  0x1100e,
        IsInUse=   0x1100f,
        NotFound=  0x11010,
        InvalidDependency= 0x11011,
        NotComplexHeader= 0x11012,
        Mismatch2d3d=   0x11013,
        ReplacingDeleted= 0x11014,
        OversizeElement= 0x11015,
        UndersizeElement= 0x11016,
        InvalidAttributeOffset= 0x11017,
        InvalidXattribute= 0x11018,
        InvalidXattributeId= 0x11019,
        DuplicateModelName= 0x1101a,
        NoChange=  0x1101b,
        DuplicateDependency= 0x1101c,
        DuplicateModelId= 0x1101d,
        InvalidModelName= 0x1101e,
        BadArg=  0x1101f,
        MuNotLargerThanSu= 0x11020,
        NotSameUnitBase= 0x11021,
        WrongModel= 0x11022,
        DrawingModelMustBe2d= 0x11023,
        InvalidModelTypeSwitch= 0x11024,
        BadFileRefCount= 0x11025,
        }

    public enum DgnModelType
        {
        Normal=0,
        /// <summary>
        /// a sheet model
        /// </summary>
        Sheet=1,
        Drawing=3,
        DgnComponentDefinition=4
        }

    public enum DgnMonikerSearchStatus
        {
        NotAttempted=0,
        Failed=1,
        FoundFull=2,
        FoundComplete=3,
        FoundLogical=4,
        FoundRelative=5,
        FoundEnvironment=6,
        FoundRelativeFileName=7,
        FoundEnvironmentFileName=8,
        }

    public enum DgnOleStatus
        {
        Success                     = 0,
        ErrorBadElement             = 1,
        ErrorAlreadyActive          = 2,
        ErrorNotOleElement          = 3,
        ErrorLockBytesError         = 4,
        ErrorBadOleObject           = 5,
        ErrorCannotActivate         = 6,
        ErrorStaticOleElement       = 7,
        ErrorElementInReference     = 8,
        ErrorCannotResolveLink      = 9,
        ErrorCannotConnectToLink    = 10,
        ErrorClassDifferent         = 11,
        ErrorNoObjectInLink         = 12,
        }

    public enum DgnOleViewRotationMode
        {
        ViewIndependent             =0,
        ViewDependent               =1,
        AutoCAD                     =2,
        }

    public enum DgnPlatformConstants
        {
        MaxDGNNameLength                        = 256,
        MaxAttachmentLogicalName                = 96,
        MaxElementWords                         = 65535,
        MaxInternalElementWords                 = 65535,
        MaxElementSize                          = 2*MaxElementWords,
        MaxInternalElementSize                  = 2*MaxInternalElementWords,
        MaxAttributeSize                        = 65535,

        MaxAttachementClipPoints                = 2500,
        MaxAttachmentFullPath                   = 384,
        MaxAttachmentLogicalNameBytes           = 2*MaxAttachmentLogicalName,
        MaxAttachmentDescription                = 256,
        MaxAttachmentDescriptionBytes           = 2*MaxAttachmentDescription,    
        MaxAttachmentBounds                     = 200,
        MaxViews                                = 8,
        MaxExtendedDataFields                   = 20,
        MaxLinkageStringLength                  = 512,
        MaxLinkageStringBytes                   = 2 * MaxLinkageStringLength,
        MaxUnitNameLength                       = 32,
        MaxUnitNameBytes                        = 2 * MaxUnitNameLength,
        MaxUnitLabelLength                      = 32,
        MaxUnitLabelBytes                       = 2 * MaxUnitLabelLength,

        MaxNamedViewNameLength                  = 512,
        MaxNamedViewNameBytes                   = 2 * MaxNamedViewNameLength,
        MaxNamedViewDescriptionLength           = 512,      
        MaxNamedViewDescriptionBytes            = 2 * MaxNamedViewDescriptionLength,
        MaxNamedViewNameSpaceLength             = 512,      
        MaxNamedViewNameSpaceBytes              = 2 * MaxNamedViewNameSpaceLength,
        MaxViewGroupNameLength                  = 512,
        MaxViewGroupNameBytes                   = 2 * MaxViewGroupNameLength,
        MaxViewGroupDescriptionLength           = 512,
        MaxViewGroupDescriptionBytes            = 2 * MaxViewGroupDescriptionLength,
        MaxACSNameLength                        = 512,
        MaxACSNameBytes                         = 2 * MaxACSNameLength,
        MaxACSDescriptionLength                 = 512,
        MaxACSDescriptionBytes                  = 2 * MaxACSDescriptionLength,
        MaxModelNameLength                      = 512,
        MaxModelNameBytes                       = 2 * MaxModelNameLength,
        MaxModelDescriptionLength               = 512,
        MaxModelDescriptionBytes                = 2 * MaxModelDescriptionLength,
        MaxNamedGroupNameLength                 = 512,
        MaxNamedGroupNameBytes                  = 2 * MaxNamedGroupNameLength,
        MaxNamedGroupDescriptionLength          = 512,
        MaxNamedGroupDescriptionBytes           = 2 * MaxNamedGroupDescriptionLength,
        MaxNamedGroupTypeLength                 = 512,
        MaxNamedGroupTypeBytes                  = 2 * MaxNamedGroupTypeLength,
        MaxCellNameLength                       = 512,
        MaxCellNameBytes                        = 2 * MaxCellNameLength,
        MaxCellDescriptionLength                = 512,
        MaxCellDescriptionBytes                 = 2 * MaxCellDescriptionLength,
        MaxDictionaryNameLength                 = 512,
        MaxDictionaryDescriptionLength          = 512,
        MaxNamedFenceNameLength                 = 512,
        MaxNamedFenceDescriptionLength          = 512,
        MaxTextStyleNameLength                  = 512,
        MaxTextStyleNameBytes                   = 2 * MaxTextStyleNameLength,
        MaxDimensionStyleNameLength             = 512,
        MaxDimensionStyleNameBytes              = 2 * MaxDimensionStyleNameLength,
        MaxDimensionStyleDescriptionLength      = 512,
        MaxDimensionStyleDescriptionBytes       = 2 * MaxDimensionStyleDescriptionLength,
        MaxLevelNameLength                      = 512,
        MaxLevelNameBytes                       = 2 * MaxLevelNameLength,
        MaxLevelDescriptionLength               = 512,
        MaxLevelDescriptionBytes                = 2 * MaxLevelDescriptionLength,
        MaxLevelLibraryNameLength               = 512,
        MaxLevelLibraryNameBytes                = 2 * MaxLevelLibraryNameLength,
        MaxModelDisplayLength                   = 3 * MaxDGNNameLength + 96,
        MaxModelDisplayBytes                    = 2 * MaxModelDisplayLength,
        MaxColorBookName                        = 1024,
        MaxColorBookEntry                       = 1024,
        MaxBookAndNameLength                    = MaxColorBookName + MaxColorBookEntry + 2,

        MaxVertices                             = 5000,
        MinLineCode                             = 0,
        MaxLineCode                             = 7,
        DefaultModel                            = 0,
        MinWindowDepth                          = -32767,
        MaxWindowDepth                          = 32767,
        MaxPathEntries                          = 50,

        InvalidLevel                            = -1,
        InvalidColor                            = -256,
        InvalidStyle                            = 0x7FFFFF00,
        InvalidWeight                           = -256,
        InvalidClass                            = 0xFEFD,
       
    };

    public enum DgnPlatformResourceLimits
        {
        None                            =0,
        MaxFileLength                   =256,
        MaxDirectoryLength              =256,
        MaxNameLength                   =256,
        MaxExtensionLength              =256,
        MaxQuotedFileLength             =258,
        MaxLinkageStringLength          =512,
        MaxModelNameLength              =512,
        MaxModelDescriptionLength       =512,
        MaxCellNameLength               =512,
        MaxCellDescriptionLength        =512,
        MaxNamedViewNameLength          =512,
        MaxNamedViewDescriptionLength   =512,
        MaxAcsNameLength                =512,
        MaxAcsDescriptionLength         =512,
        MaxViewGroupNameLength          =512,
        MaxViewGroupDescriptionLength   =512,
        MaxNamedGroupNameLength         =512,
        MaxNamedGroupDescriptionLength  =512,
        MaxNamedGroupTypeLength         =512,
        MaxLevelNameLength              =512,
        MaxLevelDescriptionLength       =512,
        MaxLevelLibraryNameLength       =512,
        MaxDimStyleNameLength           =512,
        MaxDimStyleDescriptionLength    =512,
        MaxViews                        =8,
        MaxUnitLabelLength              =32,
        MaxAttachmentLogicalName        =96,
        MaxAttachmentDescription        =256,
        MaxTagSetName                   =32,
        MaxTagName                      =32,
        MaxTagReportName                =12,
        MaxTagPrompt                    =255,
        MaxTagStyleLength               =32,
        MaxTagDataBytes                 =1024,
        MaxUnitNameLength               =32,
        MaxAttachmentFullPath           =384,
        MaxColorBookName                =1024,
        MaxColorBookEntry               =1024,
        };

    public enum DgnUnitFormat
        {
        MUSU                        = 0,        // <MU> <label> <SU>  <label>
        MU                          = 1,        // <MU> <label>
        MUSUPU                      = 2,        // <MU> <label> <SU>  <label> <PU> <label>
        SU                          = 3,        // <SU> <label>
        };

    public enum DigitalRight
        {
        Print                      = 0,
        Edit                       = 1,
        Export                     = 2,
        };

    public enum DIMSTYLE_PROP_Value_DMSPrecisionMode
        {
        Fixed       = 0,
        Floating    = 1,
        Count       = 2,
        };
     }
