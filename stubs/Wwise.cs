// Stand-in for Wwise (AK.Wwise): an event is a name; posting it writes the event and the object to the console.
namespace AK.Wwise
{
    [System.Serializable]
    public class Event
    {
        public Event(string p_name) => Name = p_name;

        public string Name { get; }

        /// <summary>
        /// Returns nothing and plays nothing, unlike Wwise, whose Post returns a playing ID.
        /// </summary>
        public void Post(UnityEngine.GameObject p_gameObject) => System.Console.WriteLine($"[Wwise] {Name} posted on {p_gameObject.name}");
    }
}
