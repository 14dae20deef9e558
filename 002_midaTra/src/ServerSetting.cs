/*
 * Declares an empty class named ServerSetting in the midaTra namespace.
 */
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;

namespace midaTra
{
    class ServerSetting
    {
    }
}
