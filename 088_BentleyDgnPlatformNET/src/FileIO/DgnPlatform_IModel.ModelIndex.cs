/*
 * Stores one model's index entry as an immutable record. Every value is assigned once by the
 * internal constructor, so only code in this assembly creates instances, and the read-only
 * properties return exactly what was passed in, with no validation or conversion. The property
 * ScheduledForDeletion reads the field scheduleForDeletion.
 */
namespace Bentley.DgnPlatformNET.FileIO
{
    public class ModelIndex
    {
        int modelId;
	    string modelName;
        string modelDescription;
        bool is3D;
        bool scheduleForDeletion;
        bool isHidden;
        DgnModelType modelType;
        CellPlacementOptions cellPlacementOptions;
        double lastSavedTime;

        /// <summary>
        /// Arguments are stored as given; a null name or description stays null.
        /// </summary>
        internal ModelIndex(int modelId, string modelName, string modelDescription, bool is3D, bool scheduleForDeletion, bool isHidden, DgnModelType modelType, CellPlacementOptions cellPlacementOptions, double lastSavedTime)
        {
            this.modelId = modelId;
            this.modelName = modelName;
            this.modelDescription = modelDescription;
            this.is3D = is3D;
            this.scheduleForDeletion = scheduleForDeletion;
            this.isHidden = isHidden;
            this.modelType = modelType;
            this.cellPlacementOptions = cellPlacementOptions;
            this.lastSavedTime = lastSavedTime;
        }

        public int Id { get { return modelId; } }
        public string Name { get { return modelName; } }
        public string Description { get { return modelDescription; } }
        public bool Is3D { get { return is3D; } }
        public bool ScheduledForDeletion { get { return scheduleForDeletion; } }
        public bool IsHidden { get { return isHidden; } }
        public DgnModelType ModelType { get { return modelType; } }
        public CellPlacementOptions CellPlacementOptions { get { return cellPlacementOptions; } }
        public double LastSavedTime { get { return lastSavedTime; } }
    }
}
