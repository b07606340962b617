/*
 * One row in a server list: SetContent stores an id and shows a name, and when the row's checkbox
 * turns on, the row raises selectedHandler with that id.
 */
using UnityEngine;

public class ServerSelectItem : MonoBehaviour
    {
        private string id_;

        public UILabel serverName;

        public UICheckbox box;

        public delegate void selectedDelegate(string id);

        public event selectedDelegate selectedHandler;

        // Use this for initialization
        void Start () {
	
        }
	
        // Update is called once per frame
        void Update () {
	
        }

        public void SetContent(string id, string name)
        {
            id_ = id;
            serverName.text = name;
        }

        void OnSelected(bool on)
        {
            if (on)
            {
                // Raised without a null check, so a subscriber must be attached before the
                // checkbox can turn on; turning it off raises nothing.
                selectedHandler(id_);
            }
        }

        public void MarkAsSelected()
        {
            if (box != null)
            {
                box.isChecked = true;
            }
        }
    }
