using Bentley.Collections;
using Bentley.Geometry;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
    // DgnPlatform error codes
    /*=================================================================================**//**
    @bsiclass
    +===============+===============+===============+===============+===============+======*/
    /// <summary>
    /// Codes describing DgnModel operation failures.
    /// </summary>
    public enum DgnModelError
        {
        Success = 0,
        /// <summary>
        /// The codes are 0x11000 plus an offset; for example, 69633 (ReadOnly) is 0x11001. They are
        /// not listed in order.
        /// </summary>
        IdExists = 69641, //!< element ID already exists
        IdNotFound = 69640, //!< element ID not found
        OutOfMemory = 69636, //!< dynamic memory full
        BadModelPtr = 69638, //!< model pointer wrong
        BadRequest = 69635, //!< inappropriate call
        ElementNotFound = 69637, //!< element not found
        BadElement = 69634, //!< element corrupt or has bad pointers
        ReadOnly = 69633, //!< model is read-only
        InvalidId = 69642, //!< element ID is invalid
        IsLocked = 69669, //!< cannot write on locked element
        BadArg = 69663, //!< invalid argument (NULL pointer, etc.)
        NotFound = 69648, //!< element not found
        NoChange = 69659, //!< entity not changed
        CircularDependency = 69643, //!< dependency cannot be enabled
        /// <summary>
        /// The following codes carry no description; their meaning comes only from their names.
        /// </summary>
        NotEnabled = 69644,
        ComplexComponent = 69645,
        WrongElementId = 69646,
        IsInUse = 69647,
        InvalidDependency = 69649,
        NotComplexHeader = 69650,
        Mismatch2d3d = 69651,
        ReplacingDeleted = 69652,
        OversizeElement = 69653,
        UndersizeElement = 69654,
        InvalidAttributeOffset = 69655,
        InvalidXattribute = 69656,
        InvalidXattributeId = 69657,
        DuplicateModelName = 69658,
        DuplicateDependency = 69660,
        DuplicateModelId = 69661,
        InvalidModelName = 69662,
        MuNotLargerThanSu = 69664,
        NotSameUnitBase = 69665,
        WrongModel = 69666,
        DrawingModelMustBe2d = 69667,
        InvalidModelTypeSwitch = 69668,
        BadFileRefCount = 69670,
        };
    }
