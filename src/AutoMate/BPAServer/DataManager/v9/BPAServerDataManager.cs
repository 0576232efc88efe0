using System.Collections.Generic;
using AutoMate.Constructs.v9;
using ConstructType = AutoMate.Constructs.v10.ConstructType;

namespace AutoMate.BPAServer.DataManager.v9
{
    /// <summary>
    /// Reads the records of a version 9 store, which a migration uses as its source. Load the
    /// store with a Load…DataAdapter call first.
    /// </summary>
    public class BPAServerDataManager : StoreDataManager<ConstructCollection>
    {
        /// <summary>
        /// The server type says who the data manager works for; the store is always opened
        /// directly.
        /// </summary>
        public BPAServerDataManager(ServerType theServerType) : base("AutoMate.Constructs.v9")
        {
        }

        public ServerPropertiesConstruct GetServerProperties(string ID)
        {
            return (ServerPropertiesConstruct)Store.ReadByID(ConstructType.ServerProperties, ID);
        }

        /// <summary>
        /// The exclusions whose owner's ID matches OwnerID with LIKE, so "%" gives every
        /// exclusion. The owner's ID alone identifies it; the kind is not compared.
        /// </summary>
        public List<ExclusionPeriod> GetAllItemExclusionsForItem(string OwnerID, ConstructType OwnerType)
        {
            return Store.ReadByConstructID(ConstructType.Exclusion, OwnerID).ConvertAll(Record => (ExclusionPeriod)Record);
        }
    }
}
