/*
 * Declares one device page of a chip. It gathers all the PMBus page facets, links back to its
 * owning IChip and to a transport, and adds paged and global reads, writes and verification,
 * cached write values and warning collection.
 */
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.PropertyStuff;
using static OBDEREN.PRINOMEX.PropertyStuff.PagePropertyBag;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IDevicePage: IPmbusDevicePage, IPmbusDeviceCommands, IPmbusDeviceTelemetry, IPmbusDeviceStaticData, IPmbusChannelStaticData,
                                  IPmbusDeviceInventory, IPmbusStatus, IPmbusFaults, IPmbusMfrObderen2978,
                                  ILeaf, IRegisterHolder, IPageStructurePersistence
    {
        /// <summary>
        /// Name and PageRef repeat IPageStructurePersistence's types, so one public property of
        /// each name in an implementation serves both; here Name also gains a setter.
        /// </summary>
        string Name { get; set; }

        IProjectHierarchy ProjectHierarchy { get; set; }

        IPmbusDevicePage WorkingConfig { get; }

        bool Dirty { get; }

        void WriteAll();

        global::PRINOMEX.PropertyStuff.IPageRef PageRef { get; }

        FieldValuePair.IWorkingModes WorkingModes { get; }

        new bool AnyFaults { get; }
        
        IChip Chip { get; }

        IPmbusTransport Transport { get; }

        bool AnyWarns { get; }

        bool FailOnNack { get; set; }

        bool RetryOnNack { get; set; }

        void ReadPagedTelemtryLoopDataFromDevice();

        void ReadGlobalTelemtryLoopDataFromDevice();

        void ReadPagedFromDevice();

        void WritePagedToDevice();

        void InvalidateStatus();

        List<FieldValueCompare> VerifyPagedValues();

        List<FieldValueCompare> VerifyGlobalValues();

        void WriteFVP(FieldValuePair pair);

        void EEInit();

        /// <summary>
        /// Unlike IPmbusTransport.SetCachedWriteValue, this form takes no PmBusAddress argument.
        /// </summary>
        void SetCachedWriteValue(QuanelinPmbusCommand command, PmBusDataValue dv);

        void CheckForWarnings(List<IRegisterWarn> warnings);

        void UpdatePagedAddresses();
    }
}
