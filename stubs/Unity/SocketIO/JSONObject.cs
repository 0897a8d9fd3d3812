// Stand-in for the Unity SocketIO asset's JSONObject: built from JSON text, which ToString gives back.
namespace SocketIO
{
    public class JSONObject
    {
        readonly string json;

        public JSONObject(string json) { this.json = json; }

        public override string ToString() { return json; }
    }
}
