namespace Bentley.Structural.Ism.DgnRepository.Support
    {
    using Bentley.DgnECPlugin;
    using Bentley.DgnPlatformNET.Elements;
    using Bentley.ECObjects.Instance;
    using Bentley.ECSystem.Operations;
    using Bentley.EC.Persistence.Operations;
    using EditElementHandle = Bentley.DgnPlatform.EditElementHandle;

    public partial class IsmDgnGraphicsProducer
        {
        /// <summary>
        /// The element an instance is written to (the DgnECPlugin's GetElementForInstance delegate): the one its producer
        /// builds, or null, so the instance goes into the model without graphics, for an instance no producer draws.
        /// The DgnECPlugin asks it when it inserts an instance, so the producer creates the graphics; inserts are told to the
        /// producer's monitor first.
        /// </summary>
        unsafe Element GetGraphicElement (IECInstance instance, ECOperation operation)
            {
            IsmGraphicsProducer producer = GraphicsProducerInventory.GetInstance ().FindGraphicsProducer (instance);
            if (null == producer)
                return null;

            if (operation is InsertOperation)
                MonitorInsertOperation (producer, instance);

            IIsmInstanceGraphicsProducer instanceProducer = producer.InstanceGraphicsProducer;
            if (null == instanceProducer)
                return null;

            EditElementHandle eeh = default (EditElementHandle);
            if (!instanceProducer.CreateGraphicRepresentation (&eeh, m_dgnConnection.DgnModel, instance))
                return null;
            return Element.GetFromEditElementHandle (&eeh);
            }

        /// <summary>
        /// Rebuilds the graphics of an instance through its producer; true when the producer made new graphics.
        /// </summary>
        unsafe bool UpdateGraphicRepresentation (IsmGraphicsProducer producer, IECInstance instance)
            {
            IIsmInstanceGraphicsProducer instanceProducer = producer.InstanceGraphicsProducer;
            if (null == instanceProducer)
                return false;

            EditElementHandle eeh = default (EditElementHandle);
            return instanceProducer.UpdateGraphicRepresentation (&eeh, null, m_dgnConnection.DgnModel, instance, m_changeSet);
            }

        /// <summary>
        /// After an instance is deleted, the levels, cells and colours it alone used are freed.
        /// </summary>
        void PostDeleteInstance (IECInstance instance)
            {
            TidyUpDgn (false);
            }
        }
    }
