/*
 * One language's change description, read from the snake_case language and description JSON keys.
 */
using Newtonsoft.Json;

namespace BrideBex.VersionControl.V3.Client
{
    public class ChangeHistory
    {
        public string Language { get; set; }
        public string Description { get; set; }
    }
}
