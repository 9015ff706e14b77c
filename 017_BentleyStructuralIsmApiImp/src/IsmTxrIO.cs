namespace Bentley.Structural.Ism.ApiImp
{
    using Bentley.Collections;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.XML;
    using Bentley.Serialization;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// Methods useful for parsing, validating, or manipulating TXR (result) files.
    /// </summary>
    public static class IsmTxrIO
    {
        // Standard adjustments to make the TXR output look a little better.
        private static IExtendedParameters s_standardWriterParameters;

        private static IExtendedParameters StandardWriterParameters
        {
            get { return s_standardWriterParameters; }
        }

        static IsmTxrIO()
        {
            s_standardWriterParameters = ExtendedParameters.Create();
            // Instance properties go into XML attributes. ThreadedWriteTask.Process sets the same
            // mode, so both write paths produce the same markup.
            ECInstanceSerializationBehaviorsAccessor.SetIn(s_standardWriterParameters, ECInstanceSerializationMode.AllInstancePropertiesInAttributes);
        }

        #region Read functions

        /// <summary>
        /// Read the specified TXR file into a list of object models.
        /// </summary>
        /// <param name="filePath">The full file path for the TXR file.</param>
        /// <param name="includeRelationships">True if the relationship instances should be returned as well as the other instances. False to return the source objects only</param>
        /// <returns>The list of deserialized ECInstance objects; list may contain what the XML deserializer returns ECStructInstance object inherited from IECInstance. </returns>
        public static List<IECInstance> ReadTxr(string filePath, bool includeRelationships)
        {
            // Call the stream version
            using (FileStream readStream = new FileStream(filePath, FileMode.Open))
            {
                // FileMode.Open grants read-write access by default, which PurgeZeroBytes needs to
                // patch zero bytes in place.
                return ReadTxr(readStream, includeRelationships);
            }
        }

        /// <summary>
        /// Read the specified TXR file into a list of object models.
        /// </summary>
        /// <param name="readStream">The stream to read the TXR XML from.</param>
        /// <param name="includeRelationships">True if the relationship instances should be returned as well as the other instances. False to return the source objects only</param>
        /// <returns>The list of deserialized ECInstance objects; list may contain what the XML deserializer returns ECStructInstance object inherited from IECInstance. </returns>
        public static List<IECInstance> ReadTxr(FileStream readStream, bool includeRelationships)
        {
            // Do the actual work.
            if (IsmTask.UseThreads)
            {
                return MultiThreadReadTxr(readStream, includeRelationships);
            }
            else
            {
                return SingleThreadReadTxr(readStream, includeRelationships);
            }
        }

        /// <summary>
        /// Reads every element under the ECInstances root, then links relationships to their
        /// endpoints. On failure the stream is purged of zero bytes and read once more. The second
        /// pass finds no zeros, so a repeated failure is rethrown instead of recursing again.
        /// </summary>
        private static List<IECInstance> SingleThreadReadTxr(FileStream readStream, bool includeRelationships)
        {
            // Read the instances sequentially
            try
            {
                List<IECInstance> ret = new List<IECInstance>();

                XmlReaderSettings settings = new XmlReaderSettings();
                // The reader must leave readStream open. The catch block still purges, seeks and
                // rereads it, and the caller's using statement owns it.
                settings.CloseInput = false;
                // Character checks are relaxed so characters outside the XML range do not by
                // themselves stop the read.
                settings.CheckCharacters = false;

                using (XmlReader reader = XmlReader.Create(readStream, settings))
                {
                    reader.ReadStartElement("ECInstances");
                    while (!reader.EOF)
                    {
                        // Whitespace, end tags and other non-element nodes between instances are
                        // skipped one node at a time, so Deserialize is only handed a start
                        // element.
                        if (!reader.IsStartElement())
                        {
                            reader.Read();
                            continue;
                        }

                        IECInstance obj = (IECInstance)DynamicXmlSerializer.Deserialize(reader);
                        ret.Add(obj);
                    }
                }

                // Now that we've loaded everything into memory, we can patch together the instance graph.
                List<IECInstance> patched = SingleThreadPatchTogetherInstanceGraph(ret, includeRelationships);
                return patched;
            }
            catch (Exception ex)
            {
                // If the TXR file contained some zero bytes, our XML reader could reasonably barf on us.
                // Log an error but attempt to recover by reading the file again, checking for and removing zero bytes if appropriate.
                IsmLogger.error(ex, "Exception reading XML file");
                // The repair is written to the file, so it persists even if the following read
                // fails again.
                bool foundZero = PurgeZeroBytes(readStream);
                if (!foundZero)
                {
                    IsmLogger.error("No zero bytes found in XML file");
                    // Exception wasn't caused by zero bytes; rethrow.
                    throw;
                }
                // Purging leaves the position at the end of the stream.
                readStream.Seek(0, SeekOrigin.Begin);
                return SingleThreadReadTxr(readStream, includeRelationships);
            }
        }

        /// <summary>
        /// Walks the instances in file order. A relationship can only be linked once its source and
        /// target were already seen, so both must come before it in the file; otherwise the
        /// dictionary lookup throws KeyNotFoundException. When relationships are not in the
        /// instance list, both writers emit every instance before any relationship.
        /// </summary>
        private static List<IECInstance> SingleThreadPatchTogetherInstanceGraph(List<IECInstance> instances, bool includeRelationships)
        {
            // Patch up the relationships using a hash table for lookups
            Dictionary<string, IECInstance> instanceDictionary = new Dictionary<string, IECInstance>(instances.Count / 2);
            foreach (IECInstance currentInstance in instances)
            {
                IECRelationshipInstance currentRelationshipInstance = currentInstance as IECRelationshipInstance;
                if (currentRelationshipInstance != null)
                {
                    IECInstance source = currentRelationshipInstance.Source;
                    IECInstance target = currentRelationshipInstance.Target;
                    // The deserialized Source and Target are separate objects from the full
                    // instances read earlier. Only their InstanceId is used, to find the full
                    // ones.
                    IECInstance sourceWithReference = instanceDictionary[source.InstanceId];
                    IECInstance targetWithReference = instanceDictionary[target.InstanceId];
                    currentRelationshipInstance.Source = sourceWithReference;
                    currentRelationshipInstance.Target = targetWithReference;

                    // An end read with its own graph carries a copy of this relationship (same id) to a copy of the
                    // other end; the copy goes, so the end holds this relationship once.
                    foreach (IECInstance end in new[] { sourceWithReference, targetWithReference })
                        foreach (IECRelationshipInstance copy in end.GetRelationshipInstances().Where(r => r != currentRelationshipInstance && ((IECInstance)r).InstanceId == ((IECInstance)currentRelationshipInstance).InstanceId).ToList())
                            ((ICollection<IECRelationshipInstance>)end.GetRelationshipInstances()).Remove(copy);

                    sourceWithReference.GetRelationshipInstances().Add(currentRelationshipInstance);
                    targetWithReference.GetRelationshipInstances().Add(currentRelationshipInstance);

                    // Remove it from the other instances' relationship instances
                    ((ICollection<IECRelationshipInstance>)source.GetRelationshipInstances()).Remove(currentRelationshipInstance);
                    ((ICollection<IECRelationshipInstance>)target.GetRelationshipInstances()).Remove(currentRelationshipInstance);

                    // Some TXR files written by MCS are missing InstanceId for some relationship instance objects; this will result in
                    // duplicate mapping data when relationship instances are included in returned list (bug 874485)
                    if (string.IsNullOrEmpty(((IECInstance)currentRelationshipInstance).InstanceId))
                    {
                        ((IECInstance)currentRelationshipInstance).InstanceId = System.Guid.NewGuid().ToString();
                    }

                    // Without this flag, relationships are linked but left out of the result. The
                    // generated id above gives each one its own key.
                    if (includeRelationships)
                    {
                        // Add this relationship instance instead
                        instanceDictionary[((IECInstance)currentRelationshipInstance).InstanceId] = (IECInstance)currentRelationshipInstance;
                    }
                }
                else
                {
                    // Add or update this source instance
                    instanceDictionary[currentInstance.InstanceId] = currentInstance;
                }
            }

            // Instances sharing an InstanceId collapse to the last one read. Dictionary
            // enumeration order is not guaranteed to match file order.
            return new List<IECInstance>(instanceDictionary.Values);
        }

        /// <summary>
        /// Deserialization stays on this thread while a background task links instances as they
        /// arrive. Any failure falls back to a single-threaded read of the whole stream, after a
        /// zero-byte purge.
        /// </summary>
        private static List<IECInstance> MultiThreadReadTxr(FileStream readStream, bool includeRelationships)
        {
            // Check again
            if (!IsmTask.UseThreads)
            {
                return SingleThreadReadTxr(readStream, includeRelationships);
            }

            // Read the instances sequentially
            try
            {
                ThreadedReadData readData = new ThreadedReadData(includeRelationships);
                using (IsmDelegateTask threadRunner = new IsmDelegateTask(ThreadedReadData.BackgroundThreadWork, readData))
                {
                    // Queue up the background processing tasks
                    threadRunner.Start();

                    // Spin off XML deserialization
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.CloseInput = false;
                    settings.CheckCharacters = false;

                    try
                    {
                    using (XmlReader reader = XmlReader.Create(readStream, settings))
                    {
                        reader.ReadStartElement("ECInstances");
                        while (!reader.EOF)
                        {
                            if (!reader.IsStartElement())
                            {
                                reader.Read();
                                continue;
                            }

                            IECInstance obj = (IECInstance)DynamicXmlSerializer.Deserialize(reader);
                            readData.AddInstance(obj);
                        }
                    }
                    }
                    finally
                    {
                        // Must follow the last AddInstance, because the background loop stops waiting
                        // only once this flag is set.
                        readData.LastInstanceAdded();
                    }

                    // Wait for everything to finish up
                    threadRunner.Finish();
                    threadRunner.ThrowIfHadTaskException();
                }

                // Results throws unless Process has set m_doneProcessing, so it must come after
                // Finish.
                return readData.Results();
            }
            catch (Exception ex)
            {
                // If the TXR file contained some zero bytes, our XML reader could reasonably barf on us.
                // Log an error but attempt to recover by reading the file again, checking for and removing zero bytes if appropriate.
                IsmLogger.error(ex, "Exception reading XML file");
                bool foundZero = PurgeZeroBytes(readStream);
                if (!foundZero)
                {
                    IsmLogger.error("No zero bytes found in XML file");
                    // Exception wasn't caused by zero bytes; fall through and read single threaded.
                }
                readStream.Seek(0, SeekOrigin.Begin);
                // If this retry fails too, SingleThreadReadTxr purges again, finds nothing, and
                // rethrows to the caller.
                return SingleThreadReadTxr(readStream, includeRelationships);
            }
        }

        // Reads data as it streams in; patches together the instance graph on a background thread.
        private class ThreadedReadData
        {
            List<IECInstance> m_instanceList;
            List<IECInstance> m_relationshipList;
            Dictionary<string, IECInstance> m_instanceDictionary;
            IsmLockFreeQueue<IECInstance> m_instanceQueue;
            /// <summary>
            /// Written by the reading thread and read by the background loop. It is volatile so the
            /// loop sees the change.
            /// </summary>
            volatile bool m_doneAdding;
            /// <summary>
            /// Set last in Process. Results checks it before touching the lists, which are built on
            /// the background thread.
            /// </summary>
            volatile bool m_doneProcessing;
            bool m_includeRelationships;

            public ThreadedReadData(bool includeRelationships)
            {
                m_instanceQueue = new IsmLockFreeQueue<IECInstance>();
                m_doneAdding = false;
                m_doneProcessing = false;
                m_includeRelationships = includeRelationships;
            }

            public void AddInstance(IECInstance instance)
            {
                m_instanceQueue.Add(instance);
            }

            public void LastInstanceAdded()
            {
                m_doneAdding = true;
            }

            /// <summary>
            /// Instances come first, then relationships, each in arrival order. Duplicate
            /// InstanceIds stay in this list, and only the lookup entry is replaced. The list
            /// returned is m_instanceList itself.
            /// </summary>
            public List<IECInstance> Results()
            {
                if (!m_doneProcessing)
                    IsmExceptionHelper.ThrowInvalidOperation("Results() called before background thread finished");

                List<IECInstance> results = m_instanceList;
                if (m_includeRelationships)
                    results.AddRange(m_relationshipList);
                return results;
            }

            // Patches together the instance graph as instances arrive.
            private void Process()
            {
                m_instanceList = new List<IECInstance>();
                m_relationshipList = new List<IECInstance>();
                m_instanceDictionary = new Dictionary<string, IECInstance>();

                IECInstance instance = null;
                // An instance can be queued after the last failed Remove and before m_doneAdding
                // is seen as true. The drain loop after this one picks it up.
                while (!m_doneAdding)
                {
                    if (m_instanceQueue.Remove(ref instance))
                    {
                        ProcessInstance(instance);
                    }
                    else
                    {
                        // No more instances available right now; yield so other tasks get a chance to work.
                        System.Threading.Thread.Sleep(0);
                    }
                };

                // Process left over
                while (m_instanceQueue.Remove(ref instance))
                {
                    ProcessInstance(instance);
                }

                m_doneProcessing = true;
            }

            /// <summary>
            /// A relationship whose source or target has not yet arrived makes ProcessRelationship
            /// throw KeyNotFoundException.
            /// </summary>
            private void ProcessInstance(IECInstance instance)
            {
                if (instance is IECRelationshipInstance)
                {
                    ProcessRelationship((IECRelationshipInstance)instance);
                    // Kept apart so Results can append relationships after all instances.
                    m_relationshipList.Add(instance);
                }
                else
                {
                    m_instanceList.Add(instance);
                    m_instanceDictionary[instance.InstanceId] = instance;
                }
            }

            private void ProcessRelationship(IECRelationshipInstance relationship)
            {
                IECInstance source = relationship.Source;
                IECInstance target = relationship.Target;
                IECInstance sourceWithReference = m_instanceDictionary[source.InstanceId];
                IECInstance targetWithReference = m_instanceDictionary[target.InstanceId];
                relationship.Source = sourceWithReference;
                relationship.Target = targetWithReference;
                foreach (IECInstance end in new[] { sourceWithReference, targetWithReference })
                    foreach (IECRelationshipInstance copy in end.GetRelationshipInstances().Where(r => r != relationship && ((IECInstance)r).InstanceId == ((IECInstance)relationship).InstanceId).ToList())
                        ((ICollection<IECRelationshipInstance>)end.GetRelationshipInstances()).Remove(copy);

                sourceWithReference.GetRelationshipInstances().Add(relationship);
                targetWithReference.GetRelationshipInstances().Add(relationship);

                // Remove it from the other instances' relationship instances
                ((ICollection<IECRelationshipInstance>)source.GetRelationshipInstances()).Remove(relationship);
                ((ICollection<IECRelationshipInstance>)target.GetRelationshipInstances()).Remove(relationship);

                // Some TXR files written by MCS are missing InstanceId for some relationship instance objects; this will result in
                // duplicate mapping data when relationship instances are included in returned list (bug 874485)
                if (string.IsNullOrEmpty(((IECInstance)relationship).InstanceId))
                {
                    ((IECInstance)relationship).InstanceId = System.Guid.NewGuid().ToString();
                }
            }

            // NOTE: Task functions must be public or Intellitrace will crash your app.
            public static void BackgroundThreadWork(object state)
            {
                ThreadedReadData readData = (ThreadedReadData)state;
                readData.Process();
            }
        }

        #endregion

        #region Write functions

        /// <summary>
        /// Write the specified TXR file.
        /// </summary>
        /// <param name="filePath">The full file path for the TXR file.</param>
        /// <param name="instances">The list of object models to serialize to the TXR file.</param>
        /// <param name="relationshipsIncluded">True if the relationship instances were included in the instance list; false otherwise.</param>
        public static void WriteTxr(string filePath, List<IECInstance> instances, bool relationshipsIncluded)
        {
            // Call the stream version
            using (FileStream writeStream = new FileStream(filePath, FileMode.CreateNew))
            {
                // FileMode.CreateNew above makes this throw IOException if the file already
                // exists, so an existing result is never overwritten.
                WriteTxr(writeStream, instances, relationshipsIncluded);
            }
        }

        /// <summary>
        /// Write the specified TXR file.
        /// </summary>
        /// <param name="writeStream">The stream to write the TXR xml to.</param>
        /// <param name="instances">The list of object models to serialize to the TXR file.</param>
        /// <param name="relationshipsIncluded">True if the relationship instances were included in the instance list; false otherwise.</param>
        public static void WriteTxr(Stream writeStream, List<IECInstance> instances, bool relationshipsIncluded)
        {
            // Do the actual work
            bool useMultipleThreads = IsmTask.UseThreads && !IsmApiImplementation.IsMicrostationProcess;
            // Multiple threads are used only when IsmTask.UseThreads is set and
            // IsMicrostationProcess is false.
            if (useMultipleThreads)
            {
                MultiThreadWriteTxr(writeStream, instances, relationshipsIncluded);
            }
            else
            {
                SingleThreadWriteTxr(writeStream, instances, relationshipsIncluded);
            }
        }

        /// <summary>
        /// Each relationship sits in both its source's and its target's collection, so it is
        /// written only from its source and appears once. Relationships follow all instances so a
        /// reader can link them.
        /// </summary>
        private static void SingleThreadWriteTxr(Stream writeStream, IList<IECInstance> instances, bool relationshipsIncluded)
        {
            // Use the UTF-8 encoding which is better overall for ASCII and supports all languages
            using (XmlWriter writer = new XmlTextWriter(writeStream, System.Text.Encoding.UTF8))
            {
                writer.WriteStartDocument();

                writer.WriteStartElement("ECInstances");

                // First serialize all the instances
                foreach (IECInstance instance in instances)
                {
                    DynamicXmlSerializer.Serialize(writer, StandardWriterParameters, instance);
                }

                // When relationshipsIncluded is true, the list itself must hold each relationship
                // after its source and target for the file to read back.
                if (!relationshipsIncluded)
                {
                    // Now serialize the relationships that weren't already serialized
                    foreach (IECInstance currentInstance in instances)
                    {
                        IECRelationshipInstanceCollection relationshipInstances = currentInstance.GetRelationshipInstances();
                        if (relationshipInstances != null)
                        {
                            foreach (IECRelationshipInstance currentRelationshipInstance in relationshipInstances)
                            {
                                // Reference comparison: the relationship must point at this very
                                // object, not at a copy with the same id.
                                if ((IECInstance)currentRelationshipInstance.Source == currentInstance)
                                {
                                    DynamicXmlSerializer.Serialize(writer, StandardWriterParameters, currentRelationshipInstance);
                                }
                            }
                        }
                    }
                }

                // EndElement closes instances too.
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Splits the list into one contiguous chunk per processor, and each task serializes its
        /// chunk to a string. The strings are appended in chunk order, all instance chunks before
        /// any relationship chunk, so the file matches SingleThreadWriteTxr's layout. Any failure
        /// truncates the stream back and rewrites it single-threaded.
        /// </summary>
        private static void MultiThreadWriteTxr(Stream writeStream, List<IECInstance> instances, bool relationshipsIncluded)
        {
            // Bail if we only have one processor.
            int totalCpus = IsmTask.ProcessorCount;
            if (totalCpus <= 1)
            {
                SingleThreadWriteTxr(writeStream, instances, relationshipsIncluded);
                return;
            }

            // Compute chunk sizes _including_ relationships
            int instanceCount = instances.Count;
            ReadOnlyCollection<IECInstance> readonlyInstances = instances.AsReadOnly();

            // writeStream must be seekable, since Length, SetLength and Seek are all used. Length
            // is read outside the try, so a non-seekable stream throws here before anything is
            // written.
            long writeStreamSavedLength = writeStream.Length;      // Save for down-the-road fallback if we hit anything unexpected

            // Prepare tasks, with arguments
            ThreadedWriteTask[] instanceTasks = new ThreadedWriteTask[totalCpus];
            ThreadedWriteTask[] reltnshpTasks = new ThreadedWriteTask[totalCpus];

            int totalTasks = totalCpus;
            int nextStartIndex = 0;
            for (int ii = 0; ii < totalTasks; ii++)
            {
                // Compute the next chunk range
                int chunkSize = instanceCount / totalTasks + 1;
                int nextEndIndex = nextStartIndex + chunkSize;
                nextEndIndex = Math.Min(nextEndIndex, instanceCount);
                chunkSize = nextEndIndex - nextStartIndex;
                if (chunkSize > 0)
                {
                    ThreadedWriteTask instanceTask = new ThreadedWriteTask(readonlyInstances, nextStartIndex, chunkSize, false);
                    instanceTasks[ii] = instanceTask;
                    if (!relationshipsIncluded)
                    {
                        ThreadedWriteTask relTask = new ThreadedWriteTask(readonlyInstances, nextStartIndex, chunkSize, true);
                        reltnshpTasks[ii] = relTask;
                    }
                }
                else
                {
                    // Later slots stay null and are never started.
                    totalTasks = ii;
                    break;
                }

                nextStartIndex += chunkSize;
            }

            try
            {
                // Queue everything up to run in parallel
                for (int ii = 0; ii < totalTasks; ii++)
                {
                    ThreadedWriteTask task = instanceTasks[ii];
                    task.Start();
                }

                if (!relationshipsIncluded)
                {
                    for (int ii = 0; ii < totalTasks; ii++)
                    {
                        ThreadedWriteTask task = reltnshpTasks[ii];
                        task.Start();
                    }
                }

                // Use the UTF-8 encoding which is better overall for ASCII and supports all languages
                XmlTextWriter xmlWriter = new XmlTextWriter(writeStream, System.Text.Encoding.UTF8);

                xmlWriter.WriteStartDocument();             // Write "<?xml version="1.0" encoding="utf-8"?>" using specified encoding
                xmlWriter.WriteStartElement("ECInstances"); // Write start of document element

                // Assemble the results of tasks
                for (int ii = 0; ii < totalTasks; ii++)
                {
                    ThreadedWriteTask instanceTask = instanceTasks[ii];
                    instanceTask.Finish();
                    instanceTask.ThrowIfHadTaskException();
                    // Task output is a fragment without an XML declaration. WriteRaw copies it
                    // unescaped between the root tags.
                    xmlWriter.WriteRaw(instanceTask.Result);

                    // Dispose: it's only used once
                    instanceTask.Dispose();
                    // Cleared once collected, so the arrays handed to AbandonTasks on failure hold
                    // only tasks not yet collected.
                    instanceTasks[ii] = null;
                }

                if (!relationshipsIncluded)
                {
                    for (int ii = 0; ii < totalTasks; ii++)
                    {
                        ThreadedWriteTask relTask = reltnshpTasks[ii];
                        relTask.Finish();
                        relTask.ThrowIfHadTaskException();
                        xmlWriter.WriteRaw(relTask.Result);

                        // Dispose: it's only used once
                        relTask.Dispose();
                        reltnshpTasks[ii] = null;
                    }
                }

                xmlWriter.WriteEndElement();    // End of document element
                // Closing the XmlTextWriter also closes writeStream.
                xmlWriter.Close();              // No more output will be written
            }
            catch (Exception)
            {
                IsmTask.AbandonTasks(instanceTasks);
                IsmTask.AbandonTasks(reltnshpTasks);

                // Fallback: try all this again single-threaded after a thread pinches off.
                writeStream.SetLength(writeStreamSavedLength);
                writeStream.Seek(writeStreamSavedLength, SeekOrigin.Begin);
                SingleThreadWriteTxr(writeStream, instances, relationshipsIncluded);
            }
        }

        // NOTE: Task properties and functions must be public or Intellitrace will crash your app.
        class ThreadedWriteTask : IsmTask
        {
            bool m_writeRelationships;
            ReadOnlyCollection<IECInstance> m_instances;
            int m_instanceStartIndex;
            int m_instanceCount;
            string m_result;
            public string Result { get { return m_result; } }

            public ThreadedWriteTask(ReadOnlyCollection<IECInstance> instances, int instanceStartIndex, int instanceCount, bool writeRelationships)
            {
                m_instances = instances;
                m_instanceStartIndex = instanceStartIndex;
                m_instanceCount = instanceCount;
                m_writeRelationships = writeRelationships;
            }

            protected override void Process()
            {
                // Each task builds its own parameters with the same mode as
                // StandardWriterParameters, so no parameter object is shared between threads.
                IExtendedParameters writeParameters = ExtendedParameters.Create();
                ECInstanceSerializationBehaviorsAccessor.SetIn(writeParameters, ECInstanceSerializationMode.AllInstancePropertiesInAttributes);

                StringWriter stringWriter = new StringWriter();

                // No WriteStartDocument here, because the output must be a bare fragment to paste
                // under the root element.
                using (XmlTextWriter writer = new XmlTextWriter(stringWriter))
                {
                    for (int ii = 0; ii < m_instanceCount; ii++)
                    {
                        IECInstance instance = m_instances[ii + m_instanceStartIndex];

                        if (m_writeRelationships)
                        {
                            // Serialize only the relationships contained in the instance specified.
                            IECRelationshipInstanceCollection relationshipInstances = instance.GetRelationshipInstances();
                            if (relationshipInstances != null)
                            {
                                foreach (IECRelationshipInstance currentRelationshipInstance in relationshipInstances)
                                {
                                    if (currentRelationshipInstance.Source == instance)
                                    {
                                        DynamicXmlSerializer.Serialize(writer, writeParameters, currentRelationshipInstance);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Serialize the instance
                            DynamicXmlSerializer.Serialize(writer, writeParameters, instance);
                        }
                    }
                }

                // Result stays null until Process has run, and MultiThreadWriteTxr reads it only
                // after Finish.
                m_result = stringWriter.ToString();
            }
        }

        #endregion

        /// <summary>
        /// Overwrites each zero with a space, in place, in the file itself. A space keeps the
        /// length and all offsets unchanged. Needs a writable stream, leaves the position at the
        /// end, and returns whether any zero was found.
        /// </summary>
        private static bool PurgeZeroBytes(FileStream stream)
        {
            // We found that PS falls over on xml with zero bytes scattered in headers (BecResults.phz). Odd, but purge them
            bool found = false;
            stream.Seek(0, SeekOrigin.Begin);
            int current_pos = 0;
            while (true)
            {
                int b = stream.ReadByte();
                if (b == -1) break;
                if (b == 0)
                {
                    found = true;
                    IsmLogger.error("Found zero-byte at offset " + current_pos + ". Replacing with space");
                    stream.Seek(current_pos, SeekOrigin.Begin);
                    // WriteByte moves the position to current_pos + 1, where ReadByte had left it,
                    // so the scan continues with the next byte.
                    stream.WriteByte((byte)' ');
                }
                current_pos++;
            }
            return found;
        }
    }
}
