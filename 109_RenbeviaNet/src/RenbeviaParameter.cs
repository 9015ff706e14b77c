using System;
using System.Data;
using System.Data.Common;
using System.ComponentModel;

namespace Renbevia.Net
{
	/// <summary>
	/// Base for provider parameters. The data type follows the first non-null value assigned until
	/// a type is set explicitly; after that, values no longer change the type.
	/// </summary>
	abstract public class RenbeviaParameter : DbParameter, ICloneable
	{
		#region Data
		/// <summary>
		/// The value stored in the parameter.
		/// </summary>
		private object m_Value = null;

		/// <summary>
		/// Whether the Type property has been set.
		/// </summary>
		private bool m_IsTypeSet = false;

		/// <summary>
		/// The Renbevia data type of the parameter.
		/// </summary>
		private RenbeviaType m_Type = RenbeviaType.VarChar;
		#endregion

		#region Methods
		/// <summary>
		/// Initializes an instance of RenbeviaParameter with the default values.
		/// </summary>
		public RenbeviaParameter() : base()
		{
			// The base constructor leaves these properties unset, so every other constructor
			// chains here to start from the same defaults before applying its own arguments.
			RenbeviaLog.LogFunctionEntrance();
			Direction = ParameterDirection.Input;
			IsNullable = false;
			IsInCollection = false;
			ParameterName = "";
			Precision = 0;
			Scale = 0;
			Size = 0;
			SourceColumn = "";
			SourceColumnNullMapping = false;
			SourceVersion = DataRowVersion.Current;
		}

		/// <summary>
		/// Initializes an instance of RenbeviaParameter and sets the parameter's value.
		/// </summary>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="value">The value of the parameter.</param>
		public RenbeviaParameter(string name, object value) : this()
		{
			// Value is assigned after the name and with no explicit type, so the type is inferred
			// from the value's runtime type; a null value leaves the default VarChar.
			RenbeviaLog.LogFunctionEntrance(name, value);
			ParameterName = name;
			Value = value;
		}

		/// <summary>
		/// Initializes an instance of RenbeviaParameter and sets the parameter's name and data type.
		/// </summary>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="type">The data type of the parameter.</param>
		public RenbeviaParameter(string name, RenbeviaType type) : this()
		{
			RenbeviaLog.LogFunctionEntrance(name, type);
			ParameterName = name;
			// Setting the type here pins it, so later Value assignments no longer infer a type.
			RenbeviaType = type;
		}

		/// <summary>
		/// Initializes an instance of RenbeviaParameter and sets the parameter's name, data type, and column size.
		/// </summary>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="type">The data type of the parameter.</param>
		/// <param name="size">The column size of the parameter.</param>
		public RenbeviaParameter(string name, RenbeviaType type, int size) : this()
		{
			RenbeviaLog.LogFunctionEntrance(name, type, size);
			ParameterName = name;
			RenbeviaType = type;
			Size = size;
		}

		/// <summary>
		/// Initializes an instance of RenbeviaParameter and sets the parameter's name, data type, column size,
		/// and source column name.
		/// </summary>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="type">The data type of the parameter.</param>
		/// <param name="size">The column size of the parameter.</param>
		/// <param name="sourceColumn">The source column name of the parameter.</param>
		public RenbeviaParameter(string name, RenbeviaType type, int size, string sourceColumn) : this()
		{
			RenbeviaLog.LogFunctionEntrance(name, type, size, sourceColumn);
			ParameterName = name;
			RenbeviaType = type;
			Size = size;
			SourceColumn = sourceColumn;
		}

		/// <summary>
		/// Initializes an instance of RenbeviaParameter and sets the specified values.
		/// </summary>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="type">The data type of the parameter.</param>
		/// <param name="size">The column size of the parameter.</param>
		/// <param name="direction">The direction of the parameter.</param>
		/// <param name="isNullable">The nullability of the parameter.</param>
		/// <param name="precision">The precision of the parameter.</param>
		/// <param name="scale">The scale of the parameter.</param>
		/// <param name="sourceColumn">The source column name of the parameter.</param>
		/// <param name="sourceVersion">The row version of the parameter.</param>
		/// <param name="value">The value of the parameter.</param>
		public RenbeviaParameter(string name, RenbeviaType type, int size, ParameterDirection direction, bool isNullable,
			short precision, short scale, string sourceColumn, DataRowVersion sourceVersion, object value) : this()
		{
			RenbeviaLog.LogFunctionEntrance(name, type, size, direction, isNullable, precision, scale, sourceColumn,
				sourceVersion, value);
			ParameterName = name;
			Direction = direction;
			Precision = precision;
			Scale = scale;
			// The type is set before Value, so the value cannot override it by inference; swapping
			// these two lines would let a non-null value choose the type first and then be
			// overwritten.
			RenbeviaType = type;
			Size = size;
			IsNullable = isNullable;
			SourceColumn = sourceColumn;
			SourceVersion = sourceVersion;
			Value = value;
		}

		/// <summary>
		/// Initializes an instance of RenbeviaParameter and sets the specified values.
		/// </summary>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="type">The data type of the parameter.</param>
		/// <param name="size">The column size of the parameter.</param>
		/// <param name="direction">The direction of the parameter.</param>
		/// <param name="precision">The precision of the parameter.</param>
		/// <param name="scale">The scale of the parameter.</param>
		/// <param name="sourceColumn">The source column name of the parameter.</param>
		/// <param name="sourceVersion">The row version of the parameter.</param>
		/// <param name="sourceColumnNullMapping">Whether the source column nullability maps to the parameter.</param>
		/// <param name="value">The value of the parameter.</param>
		public RenbeviaParameter(string name, RenbeviaType type, int size, ParameterDirection direction,
			short precision, short scale, string sourceColumn, DataRowVersion sourceVersion,
			bool sourceColumnNullMapping, object value) : this()
		{
			RenbeviaLog.LogFunctionEntrance(name, type, size, direction, precision, scale, sourceColumn,
				sourceVersion, sourceColumnNullMapping, value);
			ParameterName = name;
			Direction = direction;
			Precision = precision;
			Scale = scale;
			// As in the overload above, the explicit type must come before Value so the value does
			// not drive type inference.
			RenbeviaType = type;
			Size = size;
			SourceColumn = sourceColumn;
			SourceVersion = sourceVersion;
			SourceColumnNullMapping = sourceColumnNullMapping;
			Value = value;
		}

		/// <summary>
		/// The low-level database type of the parameter.
		/// </summary>
		[DefaultValue(DbType.String)]
		public override DbType DbType
		{
			get
			{
				// DbType has no storage of its own; it is always derived from RenbeviaType, so any
				// mapping the helper lacks shows up on both properties.
				return RenbeviaTypeHelper.GetDbType(RenbeviaType);
			}
			set
			{
				// Goes through the RenbeviaType setter, so assigning DbType also counts as setting
				// the type explicitly and stops later inference from Value.
				RenbeviaType = RenbeviaTypeHelper.GetRenbeviaType(value);
			}
		}

		/// <summary>
		/// The direction (input, output, input/output, return value, etc.) of the parameter.
		/// </summary>
		[DefaultValue(ParameterDirection.Input)]
		public override ParameterDirection Direction { get; set; }

		/// <summary>
		/// Whether the parameter value can be null.
		/// </summary>
		[DefaultValue(false)]
		public override bool IsNullable { get; set; }

		/// <summary>
		/// Whether the parameter is in a parameter collection.
		/// </summary>
		[DefaultValue(false)]
		internal bool IsInCollection { get; set; }

		/// <summary>
		/// The name of the parameter.
		/// </summary>
		[DefaultValue("")]
		public override string ParameterName { get; set; }

		/// <summary>
		/// The precision of the parameter.
		/// </summary>
		[DefaultValue(0)]
		public short Precision { get; set; }

		/// <summary>
		/// The scale of the parameter.
		/// </summary>
		[DefaultValue(0)]
		public short Scale { get; set; }

		/// <summary>
		/// The Renbevia data type of the parameter.
		/// </summary>
		[DefaultValue(RenbeviaType.VarChar)]
		public RenbeviaType RenbeviaType
		{
			get
			{
				return m_Type;
			}

			set
			{
				// Once this flag is true, nothing shown clears it, and that includes ResetDbType.
				m_IsTypeSet = true;
				m_Type = value;
			}
		}

		/// <summary>
		/// The maximum data size of the parameter.
		/// </summary>
		public override int Size { get; set; }

		/// <summary>
		/// The name of the column associated with the parameter.
		/// </summary>
		[DefaultValue("")]
		public override string SourceColumn { get; set; }

		/// <summary>
		/// Whether the parameter uses null mapping.
		/// </summary>
		[DefaultValue(false)]
		public override bool SourceColumnNullMapping { get; set; }

		/// <summary>
		/// The version (current, original, proposed) of data to use when loading the parameter.
		/// </summary>
		[DefaultValue(DataRowVersion.Current)]
		public override DataRowVersion SourceVersion { get; set; }

		/// <summary>
		/// The value stored in the parameter.
		/// </summary>
		public override object Value
		{
			get
			{
				return m_Value;
			}

			set
			{
				m_Value = value;

				// Inference happens only while no type has been set. A null value keeps whatever
				// type is current.
				if (!m_IsTypeSet && m_Value != null)
				{
					// Routed through the DbType setter, so the first non-null value also sets
					// m_IsTypeSet. Only the first non-null value picks the type; a later value of
					// a different runtime type keeps it.
					DbType = RenbeviaTypeHelper.GetDbType(value.GetType());
				}
			}
		}

		/// <summary>
		/// Clones a RenbeviaParameter based on an existing RenbeviaParameter.
		/// </summary>
		/// <param name="source">The source RenbeviaParameter.</param>
		protected void CloneFrom(RenbeviaParameter source)
		{
			RenbeviaLog.LogFunctionEntrance();
			Direction = source.Direction;
			IsNullable = source.IsNullable;
			ParameterName = source.ParameterName;
			Precision = source.Precision;
			Scale = source.Scale;
			// The type is copied before Value, which marks the clone's type as set. The clone
			// therefore keeps the source's type even if the source's type was only inferred, and
			// Value does not re-infer it. IsInCollection is not copied, so a clone starts out of
			// any collection as far as this flag is concerned.
			RenbeviaType = source.RenbeviaType;
			Size = source.Size;
			SourceColumn = source.SourceColumn;
			SourceColumnNullMapping = source.SourceColumnNullMapping;
			SourceVersion = source.SourceVersion;
			Value = source.Value;
		}

		///
		/// Used by IDataParameter.ResetDbType.
		///
		public override void ResetDbType()
		{
			RenbeviaLog.LogFunctionEntrance();
			// This assigns String through the DbType setter, which marks the type as explicitly
			// set, so a later Value no longer infers the type.
			DbType = DbType.String;
		}

		/// <summary>
		/// Clones a RenbeviaParameter object and returns it.
		/// </summary>
		/// <returns>A new RenbeviaParameter.</returns>
		public abstract object Clone();

		#endregion
	}
}
