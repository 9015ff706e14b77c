using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;
using Bentley.EC.Persistence.Operations;

namespace Bentley.EC.Plugin
{
	/// <summary>
	/// Base class for all view service provider plugins.
	/// </summary>
	public abstract class ViewProvider : ECProvider<Presentation.View.ViewServicePolicy>
	{
		/// <summary>
		/// Gets the view data.
		///    Generally, all the view providers traverse selection control and fill whatever they are responsible for. 
		///    After all view providers fill in the view data we return the filled up ECView.
		/// </summary>
		/// <param name="connection">Repository Connection.</param>
		/// <param name="ecView">Reference to view being filled</param>
		/// <param name="selectionControl">Selection control of the view client</param>
		/// <param name="requiredFields">the required field property names</param>
		/// <param name="preferredDisplayType">preferred display type. even it is required, it could be ignored by plugin</param>
		/// <param name="extendedParameters">extended parameters</param>
		public abstract void GetView(RepositoryConnection connection, Presentation.View.ECView ecView, IAUISelectionControl selectionControl, string[] requiredFields, string preferredDisplayType, IExtendedParameters extendedParameters);

		/// <summary>
		/// This function is called by a provider's service (e.g. ViewService::GetProviders) to double dispatch.
		/// </summary>
		/// <param name="visitor">the visitor object</param>
		public override void AcceptVisitor(IECProviderVisitor visitor)
		{
			// Null visitors are refused before the type test, since a null would otherwise fall
			// through to the base visit.
			ArgumentChecker.ThrowIfNull(visitor, "visitor");
			IECPresentationProviderVisitor providerVisitor = visitor as IECPresentationProviderVisitor;
			//If the visitor is a presentation provider visitor, 
			if (null != providerVisitor)
			{
				// Presentation visitors get a typed callback so they can tell view providers apart
				// from other providers.
				providerVisitor.VisitViewProvider(this);
			}
			//If the visitor is a non-presentation provider visitor, 
			else
			{
				base.AcceptVisitor(visitor);
			}
		}
	}
}
