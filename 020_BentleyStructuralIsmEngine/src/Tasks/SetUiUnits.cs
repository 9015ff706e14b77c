using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.Engine.Tasks
	{
	/// <summary>
	/// This task is used to set units used in Diff Table
	/// </summary>
	public class SetUiUnits : IsmEngineTask
		{
        /// <summary>
        /// The unit family to be used: SI or US.
        /// </summary>
        public IsmUserUnits UserUnits
            {
            get;
            set;
            }

        public SetUiUnits()
            {
            // Unknown marks the value as not set, so ValidateParameters rejects a task whose
            // caller never chose a unit family.
            UserUnits = IsmUserUnits.Unknown;
            }

        protected override void ValidateParameters()
            {
            if (this.UserUnits == IsmUserUnits.Unknown)
                IsmExceptionHelper.ThrowArgumentInvalid ("UserUnits", "must be defined");
            }

        protected override void ExecuteInternal()
            {
            // The setting is applied globally through IsmUnits, so it affects every later diff
            // table display, not just one task.
            IsmUnits.SetUserUnits (this.UserUnits);
            }
        }
     };
