/*
 * Lets RestfulApiHelper.Get return the warnings array as one typed list of Warning.
 */
using System.Collections.Generic;

namespace NotificationClient.ApiModels
{
    public class WarningsResponse : List<Warning>
    {
    }
}
