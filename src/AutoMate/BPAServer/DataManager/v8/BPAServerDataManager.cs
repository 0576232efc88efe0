using AutoMate.Constructs.v8;
using ConstructType = AutoMate.Constructs.v10.ConstructType;

namespace AutoMate.BPAServer.DataManager.v8
{
    /// <summary>
    /// Reads the records of a version 8 store, which a migration uses as its source. Load the
    /// store with a Load…DataAdapter call first.
    /// </summary>
    public class BPAServerDataManager : StoreDataManager<ConstructCollection>
    {
        /// <summary>
        /// The server type says who the data manager works for; the store is always opened
        /// directly.
        /// </summary>
        public BPAServerDataManager(ServerType theServerType) : base("AutoMate.Constructs.v8")
        {
        }

        public ServerPropertiesConstruct GetServerProperties(string ID)
        {
            return (ServerPropertiesConstruct)Store.ReadByID(ConstructType.ServerProperties, ID);
        }
    }
}
