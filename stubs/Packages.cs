// Stand-in for UnityEngine.SceneManagement, the Input System, Cinemachine and TextMesh Pro:
// not Unity, only what src/ calls, and the host's scenes and Press.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Host side: the scenes in build order, each a builder of its objects.
        public static Action[] scenes;
        internal static int pending = -1;

        // Both load at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
        public static void LoadSceneAsync(int sceneBuildIndex) => pending = sceneBuildIndex;
    }
}

namespace UnityEngine.InputSystem
{
    public class PlayerInput : MonoBehaviour
    {
        // Unity keeps the actions in an InputActionAsset made in its editor.
        public Dictionary<string, InputAction> actions { get; } = new();

        // Host side: the device performs an action, or cancels it; a disabled PlayerInput
        // delivers nothing.
        public void Press(string action, object value = null, bool performed = true)
        {
            if (enabled)
            {
                actions[action].Fire(new InputAction.CallbackContext { performed = performed, value = value });
            }
        }
    }

    public class InputAction
    {
        public event Action<CallbackContext> performed, canceled;

        internal void Fire(CallbackContext context) => (context.performed ? performed : canceled)?.Invoke(context);

        public struct CallbackContext
        {
            internal object value;
            public bool performed { get; internal set; }
            public bool canceled => !performed;
            public TValue ReadValue<TValue>() where TValue : struct => value is TValue read ? read : default;
        }
    }
}

namespace Cinemachine
{
    // No camera here: an impulse is a console line.
    public class CinemachineImpulseSource : MonoBehaviour
    {
        public void GenerateImpulseWithForce(float force) => Console.WriteLine($"camera shake {force}");
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
