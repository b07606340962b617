// Stand-in for PureMVC (outside framework, not rebuilt): the notification carried from a sender to its observers.
using PureMVC.Interfaces;

namespace PureMVC.Observer
{
	public class Notification : INotification
	{
		private readonly string m_name;

		public Notification(string name, object body, string type)
		{
			m_name = name;
			Body = body;
			Type = type;
		}

		public string Name { get { return m_name; } }
		public object Body { get; set; }
		public string Type { get; set; }
	}
}
