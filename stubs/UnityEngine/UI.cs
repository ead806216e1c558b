// Stand-in for Unity's UI components, not Unity itself: only the members that the game's scripts
// and the host use.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events {
    public class UnityEvent {
        Action listeners;

        public void AddListener(Action call) {
            listeners += call;
        }

        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.UI {
    public class Text : Component {
        public string text = "";
    }

    public class InputField : Component {
        public string text = "";
    }

    public class Button : Component {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Dropdown : Component {
        public class OptionData {
            public string text;
        }

        public List<OptionData> options = new List<OptionData>();
        public UnityEvent onValueChanged = new UnityEvent();
        int chosen;

        /// <summary>As in Unity, a new value is kept within the options and raises onValueChanged.</summary>
        public int value {
            get => chosen;
            set {
                value = Math.Max(0, Math.Min(value, options.Count - 1));
                if (value != chosen) {
                    chosen = value;
                    onValueChanged.Invoke();
                }
            }
        }

        public void AddOptions(List<string> texts) {
            options.AddRange(texts.Select(t => new OptionData { text = t }));
        }

        public void ClearOptions() {
            options.Clear();
        }
    }
}
