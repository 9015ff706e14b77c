using System;
using System.Diagnostics;

namespace Bentley.ECObjects.Transformation
	{
	[DebuggerDisplay("SourcePropertyName={SourcePropertyName}, TargetPropertyName:{TargetPropertyName}, MappingType:{MappingType}, PropertyType:{PropertyType}, RequiresTransform:{RequiresTransformation}")]
	public class PropertyMap : BaseMap
		{
		#region Data members
		/// <summary>
		/// Both name setters recompute this flag, so it always reflects the current pair. A name
		/// compared with null counts as different, and two nulls count as equal.
		/// </summary>
		bool m_requiresTransformation = false;///Caculalted based on the truth value of the Source and Target Names being the same
		/// <summary>
		/// Stays None until set, and IsPropertyNull rejects None.
		/// </summary>
		private PropertyType m_propertyType = Transformation.PropertyType.None;
		#endregion

		#region Public Properties
		/// <summary>
		/// Source property name
		/// </summary>
		public string SourcePropertyName	{	get {return this.SourceName;} set {this.SourceName = value; m_requiresTransformation = !string.Equals( SourcePropertyName, TargetPropertyName ); } }
		/// <summary>
		/// Target property name 
		/// </summary>
		public string TargetPropertyName	{	get{return this.TargetName;} set{this.TargetName = value; m_requiresTransformation = !string.Equals( SourcePropertyName, TargetPropertyName ); } }
		/// <summary>
		/// Identifies whether the property is an array, a struct or a primitive.
		/// </summary>
		public PropertyType PropertyType	{	get{return m_propertyType;} set{m_propertyType = value;}}
		/// <summary>
		/// Gets whether this propery map requires transformation 
		/// </summary>
		public bool RequiresTransformation { get { return m_requiresTransformation; } }
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyMap"/> class.
		/// </summary>
		internal PropertyMap() { }
		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyMap"/> class.
		/// </summary>
		/// <param name="sourcePropertyName">Name of the source property.</param>
		/// <param name="targetPropertyName">Name of the target property.</param>
		internal PropertyMap( string sourcePropertyName, string targetPropertyName) 
			{
			// Each setter recomputes the flag, so the value after the second assignment is the one
			// that holds.
			this.SourcePropertyName = sourcePropertyName;
			this.TargetPropertyName = targetPropertyName;
			}
		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyMap"/> class.
		/// </summary>
		/// <param name="sourcePropertyName">Name of the source property.</param>
		/// <param name="targetPropertyName">Name of the target property.</param>
		/// <param name="propertyType">Type of the property.</param>
		internal PropertyMap( string sourcePropertyName, string targetPropertyName, PropertyType propertyType)
			{
			this.SourcePropertyName = sourcePropertyName;
			this.TargetPropertyName = targetPropertyName;
			this.PropertyType = propertyType;
			}
		}
	}
