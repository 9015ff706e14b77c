/*
 * Converts the tables of a view over a source IModel into a new EC schema and imports it into a
 * target DGN, then writes one EC instance per table row. GetAndCheckInputs fills the static path
 * fields, and Main opens both models and loads the view and its denormalization configuration from
 * the same view file. Each table is turned into a class plus instances by GetItemsForTable and
 * paired with a root class from GetConfigurationAndRootClassForTable. After the schema import,
 * each row instance is attached to the target element that GetElement finds among the row's
 * backing instances, and any row without a matching element is committed as a standalone new
 * instance.
 */
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Internal;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence;
using Bentley.IModel.Core.MetaData;
using Bentley.Transformation.Denormalization;

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Bentley.IModel.ViewImporter
{
    using ECObjects = Bentley.ECObjects.ECObjects;
    using IModel = Bentley.IModel.Core.IModel;
    using IModelView = Bentley.IModel.Core.IModelView;

    // This utility imports an EC based view to a target DGN, creating element driven instances for the views
    internal class Program
    {
        /// <summary>
        /// Filled from args[0..3] by GetAndCheckInputs in the order IModel path, target DGN path,
        /// view file path, schema name, which is not the order these fields are declared in.
        /// </summary>
        private static string s_inputIModelPath;        // Input EC based IModel
        private static string s_viewFilePath;           // Input View 
        private static string s_targetDgnPath;          // Target DGN Path
        private static string s_targetSchemaName;       // Schema to be created in the target DGN

        /// <summary>
        /// Opened in Main and closed in its finally block only when non-null, so a failure before
        /// opening leaves nothing to close.
        /// </summary>
        private static IModel s_sourceIModel;
        private static IModel s_targetIModel;
        private static IModelView s_sourceIModelView;

        /// <summary>
        /// Set only when a fifth argument is given; while s_logWriter is null, LogMessage writes to
        /// the console instead.
        /// </summary>
        private static string s_logFilePath;
        private static TextWriter s_logWriter;
        private static int Main(string[] args)
        {
            // Exactly four or five arguments are accepted; this usage output always goes to the
            // console because no log writer exists yet.
            if ((4 != args.Length) && (5 != args.Length))
            {
                LogMessage(Resources.Error + ": " + String.Format(CultureInfo.CurrentCulture, Resources.InsufficientNumberOfArgs));
                PrintUsage();
                return 1;
            }
            int importedInstancesCount = 0;
            try
            {
                // The log writer is set up before the banner so that the banner and all later
                // LogMessage output land in the file.
                if (4 < args.Length)
                {
                    s_logFilePath = args[4];
                    SetupLogWriter();
                }
                PrintBanner();

                // Returning here still runs the finally block, which closes the log writer; the
                // models are still null at this point.
                if (false == GetAndCheckInputs(args))
                {
                    return 1;
                }


                /////////////////////////////////    The Conversion Begins here      ////////////////////////////////////////////
                ECSchema schemaToImport = new ECSchema(s_targetSchemaName, 1, 0, s_targetSchemaName);

                // Open the source imodel
                s_sourceIModel = IModel.OpenWithoutCONNECTSignIn(s_inputIModelPath);
                // Both models stay open until the finally block, because later steps read from the
                // source view and write to the target.
                s_targetIModel = IModel.OpenUnprotectedIDGNForAugment(s_targetDgnPath);

                // Load the view definition, and the model
                s_sourceIModelView = s_sourceIModel.LoadView(s_viewFilePath);
                // Load the config file
                Transformation.Denormalization.Transformation configList = Transformation.Denormalization.Transformation.Load(s_viewFilePath);

                // These names are the keys used to look up both each table's data and its
                // configuration entry.
                List<string> viewTables = s_sourceIModelView.Tables;

                var dgnElectronicData = DgnECManager.Manager;

                List<TableData> items = new List<TableData>();

                // Fetch all the tables, extract the classes from it. For each table create the entire table combined class
                foreach (var tableName in viewTables)
                {
                    LogMessage(String.Format(CultureInfo.CurrentCulture, Resources.ProcessingTable, tableName));
                    TableMetaData tableMetaData = null;
                    // The metadata returned here is kept in TableData and later maps each row
                    // index back to the source instances behind that row.
                    DataTable table = s_sourceIModelView.GetTable(tableName, out tableMetaData);
                    List<IECInstance> tableItems = null;
                    IECClass ecClass = null;
                    // The class name defaults to the view table name, but a non-empty DataTable
                    // name takes precedence; spaces are replaced later in GetItemsForTable.
                    string className = tableName;
                    if (!string.IsNullOrEmpty(table.TableName))
                    {
                        className = table.TableName;
                    }
                    tableItems = GetItemsForTable(className, table, tableMetaData, out ecClass);

                    schemaToImport.AddClass(ecClass);

                    Transformation.Denormalization.Configuration configuration = null;
                    // Matched by the view table name, not by className; with no matching
                    // configuration, rootClass is an empty string and configuration stays null.
                    var rootClass = GetConfigurationAndRootClassForTable(configList, tableName, out configuration);
                    TableData tableData = new TableData(tableName, ecClass, tableItems, tableMetaData, rootClass, configuration);
                    items.Add(tableData);
                }
                LogMessage(String.Format(CultureInfo.CurrentCulture, Resources.ImportSchemaTargetFile, schemaToImport.FullName, s_targetDgnPath));
                // The schema is imported before the loop below, which obtains instance enablers
                // for these classes on the target file.
                s_targetIModel.ImportSchema(new Schema(s_targetIModel, schemaToImport));

                // Rows that cannot be attached to an element are gathered here and committed in
                // one call after all tables are processed.
                using (var changeSetToCommit = new ChangeSet())
                {
                    foreach (var tableData in items)
                    {
                        var dgnInstanceEnabler = dgnElectronicData.ObtainInstanceEnabler(s_targetIModel.DgnConnection.DgnFile, tableData.ClassDefinition);
                        // An index loop is used because Items holds one instance per DataTable row
                        // in row order, so index is also the row number passed to
                        // GetBackingInstancesForRow.
                        for (int index = 0; index < tableData.Items.Count; index++)
                        {
                            IECInstance instance = tableData.Items[index];

                            IECInstance changeSetInstance = instance;
                            if (null != dgnInstanceEnabler)
                            {
                                // The element comes from the source side, and its id is then
                                // looked up in the target DGN model, so attachment only happens
                                // when the target holds an element with that same id.
                                var element = GetElement(tableData.RootClass, tableData.MetaData.GetBackingInstancesForRow(index));
                                Bentley.DgnPlatformNET.Elements.Element model = null;
                                if (null != element)
                                {
                                    model = s_targetIModel.DgnConnection.DgnModel.FindElementById(element.ElementId);
                                }
                                if (null != model)
                                {
                                    // Create Instance on Element
                                    dgnInstanceEnabler.CreateInstanceOnElement(model, instance, false);
                                    // Clearing this keeps an instance already placed on an element
                                    // out of the change set, so no row is written twice.
                                    changeSetInstance = null;
                                    ++importedInstancesCount;
                                }
                            }

                            if (null != changeSetInstance)
                            {
                                changeSetToCommit.Add(changeSetInstance, ChangeSetElementState.New);
                            }
                        }
                    }

                    if (changeSetToCommit.HasChanges)
                    {
                        // Attached instances were counted one by one above; standalone ones are
                        // counted in bulk here, before the commit runs.
                        importedInstancesCount += changeSetToCommit.Count;
                        LogMessage(Resources.CommittingInstances);
                        PersistenceServiceFactory.GetService().CommitChangeSet(s_targetIModel.Connection, changeSetToCommit);
                    }
                }
                // A run that finishes without error but writes nothing still returns 0, and only
                // the message differs.
                if (0 < importedInstancesCount)
                {
                    LogMessage(string.Format(CultureInfo.CurrentCulture, Resources.ImportSuccess, importedInstancesCount));
                }
                else
                {
                    LogMessage(Resources.NoItemsImported);
                }
            }
            catch (Exception e)
            {
                // Any failure in setup, schema import or commit ends up here, with the whole
                // inner-exception chain written on one line.
                LogMessage(Resources.UnexpectedError + " " + Resources.Error + ": " + GetFlattenedExceptionMessage(e));
                return 1;
            }
            finally
            {
                if (null != s_logWriter)
                {
                    s_logWriter.Close();
                    s_logWriter.Dispose();
                }
                if (null != s_sourceIModel)
                {
                    s_sourceIModel.Close();
                }
                if (null != s_targetIModel)
                {
                    s_targetIModel.Close();
                }
            }
            return 0;
        }

        /// <summary>
        /// Walks the InnerException chain recursively, e.g. an outer "A" wrapping "B" wrapping "C"
        /// yields "A =&gt; B =&gt; C".
        /// </summary>
        private static string GetFlattenedExceptionMessage(Exception exceptionToBeFlattened)
        {
            if (null != exceptionToBeFlattened.InnerException)
            {
                return exceptionToBeFlattened.Message + " => " + GetFlattenedExceptionMessage(exceptionToBeFlattened.InnerException);
            }
            else
            {
                return exceptionToBeFlattened.Message;
            }
        }

        private static void PrintUsage()
        {
            LogMessage("");
            LogMessage(Resources.UsageLabel);
            // Placeholders 0–3 are the required arguments in the order GetAndCheckInputs reads
            // them, and {4} is the optional log path shown in brackets.
            var usageString = string.Format(CultureInfo.CurrentCulture, " " + Resources.ExeName + " <{0}> <{1}> <{2}> <{3}> [<{4}>]",
                Resources.InputIModelPath, Resources.TargetDgnFilePath, Resources.ViewFilePath, Resources.TargetSchemaName, Resources.LogFilePath);
            LogMessage("");
            LogMessage(usageString);
            LogMessage("");
        }

        private static void PrintBanner()
        {
            LogMessage("");
            LogMessage(Resources.BannerFirstLine);
            LogMessage(Resources.CopyRight);
            LogMessage("");
        }

        /// <summary>
        /// Sends all output to one place: the log file when SetupLogWriter has run, otherwise
        /// standard output.
        /// </summary>
        private static void LogMessage(string message)
        {
            if (null == s_logWriter)
            {
                Console.Out.WriteLine(message);
            }
            else
            {
                s_logWriter.WriteLine(message);
            }
        }

        /// <summary>
        /// Searches in two passes: first for an instance whose class name equals rootClass ignoring
        /// case, then for the first instance whose class derives from rootClass. For example, with
        /// rootClass "Pipe" and backing instances of classes "Valve" and "Pipe", the "Pipe"
        /// instance's element is returned if it is DGN-backed.
        /// </summary>
        private static Bentley.DgnPlatformNET.Elements.Element GetElement(string rootClass, List<IECInstance> backingInstances)
        {
            // Search for the instance of the root class
            bool didFindElementTransform = false;
            foreach (var tableInstance in backingInstances)
            {
                if (string.Equals(rootClass, tableInstance.ClassDefinition.Name, StringComparison.OrdinalIgnoreCase))
                {
                    var row = tableInstance as IDgnECInstance;
                    if (null != row)
                    {
                        return row.Element;
                    }
                    else
                    {
                        // An exact match that is not DGN-backed ends the search, and the
                        // derived-class pass is skipped, so null is returned.
                        didFindElementTransform = true;
                        break;
                    }
                }
            }

            // No root element found - get first element derived from the root class
            if (!didFindElementTransform)
            {
                foreach (var tableInstance in backingInstances)
                {
                    // rootClass is resolved in each instance's own schema, so an instance whose
                    // schema has no such class is passed over.
                    var transformClass = tableInstance.ClassDefinition.Schema[rootClass];
                    if ((null != transformClass) && (tableInstance.ClassDefinition.Is(transformClass)))
                    {
                        var row = tableInstance as IDgnECInstance;
                        if (null != row)
                        {
                            return row.Element;
                        }
                    }
                }
            }
            return null;

        }

        // Check if the instance has a common identifier to another instance
        private static bool AreEqual(IECInstance instanceA, IECInstance instanceB, List<string> keys)
        {
            foreach (string key in keys)
            {
                string valueA = ECInstanceHelper.GetInstanceStringValue(instanceA, key, string.Empty);
                string valueB = ECInstanceHelper.GetInstanceStringValue(instanceB, key, string.Empty);
                if (!string.IsNullOrEmpty(valueA) || !string.IsNullOrEmpty(valueB))
                {
                    if (String.Equals(valueA, valueB))
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Takes the first configuration whose Name equals tableName by ordinal, case-sensitive
        /// comparison. Its GraphicsRoot is used when set; otherwise the class name at the root of
        /// its denormalization tree is used.
        /// </summary>
        private static string GetConfigurationAndRootClassForTable(Transformation.Denormalization.Transformation configList, string tableName, out Transformation.Denormalization.Configuration configuration)
        {
            configuration = null;
            string rootClass = string.Empty;
            // Get the config for the particular table
            foreach (var config in configList.Configurations)
            {
                if (String.Equals(tableName, config.Name))
                {
                    configuration = config;
                    if (!string.IsNullOrEmpty(config.GraphicsRoot))
                    {
                        rootClass = config.GraphicsRoot;
                    }
                    else
                    {
                        rootClass = config.DenormalizationTree.root.ClassData.ClassName;
                    }
                    break;
                }
            }
            return rootClass;
        }

        /// <summary>
        /// Builds one class whose properties mirror the table's columns, then fills one instance
        /// per row. Only the class name has spaces replaced, e.g. "Pipe Runs" becomes "Pipe_Runs";
        /// property names keep the column names unchanged.
        /// </summary>
        private static List<IECInstance> GetItemsForTable(string className, DataTable table, TableMetaData metaData, out IECClass ecClass)
        {
            className = className.Replace(" ", "_");
            ecClass = new ECClass(className);
            List<IECInstance> tableItems = new List<IECInstance>();
            // First pass - add a property for each column
            List<string> columnNamesAddedToClass = new List<string>();
            ECPropertyCopyOptions copyOptions = new ECPropertyCopyOptions();
            foreach (DataColumn col in table.Columns)
            {
                string name = col.ColumnName;
                if (!columnNamesAddedToClass.Contains(name))
                {
                    columnNamesAddedToClass.Add(name);

                    var propertyType = GetPropertyType(col);
                    IECProperty ecProperty = null;
                    var propertyMetaData = metaData.GetColumnMetaData(col);
                    // Column metadata from the source is copied when it is a supported primitive,
                    // keeping its type, and only the name is overwritten; otherwise the type is
                    // derived from the column's CLR type.
                    if ((null != propertyMetaData) && (IsSupportedType(propertyMetaData)))
                    {
                        ecProperty = ECPropertyCopier.Copy(propertyMetaData, copyOptions, null);
                        ecProperty.Name = name;
                    }
                    else
                    {
                        ecProperty = new ECProperty(name, propertyType);
                    }
                    ecClass.Add(ecProperty);
                }
            }

            foreach (DataRow row in table.Rows)
            {
                IECInstance tableInstance = ecClass.CreateInstance();
                foreach (var propName in columnNamesAddedToClass)
                {
                    var val = row[propName];
                    // Null and DBNull cells are left unset on the instance.
                    if ((null != val) && (DBNull.Value != val))
                    {
                        if (val is string)
                        {
                            tableInstance.SetAsString(propName, (string)val);
                        }
                        else
                        {
                            var propertyValue = tableInstance[propName];
                            var primitiveType = propertyValue.Property.Type as IECPrimitiveType;
                            // The value is assigned as-is when the property is not primitive or
                            // the CLR types match exactly, e.g. a double cell into a double
                            // property.
                            if ((null == primitiveType) || (primitiveType.NativeCLRType == val.GetType()))
                            {
                                propertyValue.NativeValue = val;
                            }
                            else if ((typeof(string) == primitiveType.NativeCLRType) || !(val is IConvertible))
                            {
                                tableInstance.SetAsString(propName, Convert.ToString(val, CultureInfo.InvariantCulture));
                            }
                            else
                            {
                                // Remaining mismatches are converted with invariant culture, e.g.
                                // a short cell value 5 into an int-backed property becomes the int
                                // 5.
                                propertyValue.NativeValue = Convert.ChangeType(val, primitiveType.NativeCLRType, CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
                tableItems.Add(tableInstance);
            }
            return tableItems;
        }

        // Certain types are not supported - we may ignore them in the view
        private static bool IsSupportedType(IECProperty property)
        {
            // Non-primitive types and the 3D and 2D point types are rejected, so such columns fall
            // back to GetPropertyType, which maps any unlisted CLR type to string.
            IECPrimitiveType primitiveType = property.Type as IECPrimitiveType;
            if (null == primitiveType)
            {
                return false;
            }
            if (typeof(Bentley.GeometryNET.DPoint3d) == primitiveType.NativeCLRType)
            {
                return false;
            }
            if (typeof(Bentley.GeometryNET.DPoint2d) == primitiveType.NativeCLRType)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// short and int both map to Integer, while char, Guid and every unlisted type such as
        /// float or decimal map to String, so their values are later written through the string
        /// path.
        /// </summary>
        private static IECPrimitiveType GetPropertyType(System.Data.DataColumn column)
        {
            if (typeof(string) == column.DataType)
            {
                return ECObjects.StringType;
            }

            if (typeof(bool) == column.DataType)
            {
                return ECObjects.BooleanType;
            }

            if (typeof(char) == column.DataType)
            {
                return ECObjects.StringType;
            }

            if (typeof(DateTime) == column.DataType)
            {
                return ECObjects.DateTimeType;
            }

            if (typeof(double) == column.DataType)
            {
                return ECObjects.DoubleType;
            }

            if (typeof(Guid) == column.DataType)
            {
                return ECObjects.StringType;
            }

            if (typeof(short) == column.DataType)
            {
                return ECObjects.IntegerType;
            }

            if (typeof(int) == column.DataType)
            {
                return ECObjects.IntegerType;
            }

            if (typeof(long) == column.DataType)
            {
                return ECObjects.LongType;
            }
            return ECObjects.StringType;
        }

        /// <summary>
        /// Failures are written straight to the console rather than through LogMessage, so they do
        /// not appear in a log file even when one was given.
        /// </summary>
        private static bool GetAndCheckInputs(string[] args)
        {
            s_inputIModelPath = args[0];
            s_targetDgnPath = args[1];
            s_viewFilePath = args[2];
            s_targetSchemaName = args[3];

            if (string.IsNullOrEmpty(s_inputIModelPath) || ! File.Exists(s_inputIModelPath))
            {
                Console.WriteLine(Resources.Error + ": " + string.Format(CultureInfo.CurrentCulture, Resources.InputIModelDoesNotExist, s_inputIModelPath));
                return false;
            }
            if (string.IsNullOrEmpty(s_targetDgnPath) || !File.Exists(s_targetDgnPath))
            {
                Console.WriteLine(Resources.Error + ": " + String.Format(CultureInfo.CurrentCulture, Resources.TargetDgnDoesNotExist, s_targetDgnPath));
                return false;
            }

            if (string.IsNullOrEmpty(s_viewFilePath) || !File.Exists(s_viewFilePath))
            {
                Console.WriteLine(Resources.Error + ": " + string.Format(CultureInfo.CurrentCulture, Resources.ViewFileDoesNotExist, s_viewFilePath));
                return false;
            }

            if (string.IsNullOrEmpty(s_targetSchemaName))
            {
                Console.WriteLine(Resources.Error + ": " + Resources.TargetSchemaNotSpecified);
                return false;
            }

            // Besides being non-empty, the schema name must pass EC name validation, because it is
            // used as the new schema's name.
            if (!ECNameValidation.IsValid(s_targetSchemaName))
            {
                Console.WriteLine(Resources.Error + ": " + string.Format(CultureInfo.CurrentCulture, Resources.InvalidTargetSchemaName, s_targetSchemaName));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates any missing folder and an empty file first, so an unusable path fails here,
        /// before any model is opened.
        /// </summary>
        private static void SetupLogWriter()
        {
            // Try and create the log file if it doesn't exist
            if (!string.IsNullOrEmpty(s_logFilePath) && (!File.Exists(s_logFilePath)))
            {
                var logFileFolder = Path.GetDirectoryName(s_logFilePath);
                if (!string.IsNullOrEmpty(logFileFolder) && !Directory.Exists(logFileFolder))
                {
                    Directory.CreateDirectory(logFileFolder);
                }
                // Create, and dispose - this is just used for checking for file path validity.
                using (File.Create(s_logFilePath))
                {
                }
            }
            // StreamWriter created from a path overwrites an existing log file rather than
            // appending to it.
            s_logWriter = new StreamWriter(s_logFilePath);
        }
    }
}
