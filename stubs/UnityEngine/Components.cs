// Stand-in for Unity's built-in components. Nothing is drawn or heard: cameras convert points,
// audio sources, animations and colliders keep their state only.
namespace UnityEngine
{
    // An orthographic camera: the view is 2*orthographicSize world units high, centred on the
    // camera's position; screen points are pixels with the origin at the bottom left.
    public class Camera : Behaviour
    {
        bool m_bOrthographic = true;
        float m_fOrthographicSize = 5f;
        float m_fAspect = -1f;

        // The first active, enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject root in Lifecycle.Roots.ToArray())
                {
                    GameObject go = root.FindActive(o => o.CompareTag("MainCamera") && o.GetComponent<Camera>() != null && o.GetComponent<Camera>().enabled);
                    if (!ReferenceEquals(go, null))
                    {
                        return go.GetComponent<Camera>();
                    }
                }
                return null;
            }
        }

        public bool orthographic
        {
            get { return m_bOrthographic; }
            set { m_bOrthographic = value; }
        }

        public float orthographicSize
        {
            get { return m_fOrthographicSize; }
            set { m_fOrthographicSize = value; }
        }

        // Screen width / height unless set.
        public float aspect
        {
            get { return m_fAspect > 0f ? m_fAspect : (float)Screen.width / Screen.height; }
            set { m_fAspect = value; }
        }

        // z of the screen point is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3(
                (position.x / Screen.width * 2f - 1f) * m_fOrthographicSize * aspect,
                (position.y / Screen.height * 2f - 1f) * m_fOrthographicSize,
                position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(
                (local.x / (m_fOrthographicSize * aspect) + 1f) * 0.5f * Screen.width,
                (local.y / m_fOrthographicSize + 1f) * 0.5f * Screen.height,
                local.z);
        }
    }

    // A source plays until Stop, or until its clip has run its length when not looping
    // (placeholder clips have length 0, so a one-shot source is free again at once).
    public class AudioSource : Behaviour
    {
        AudioClip m_clip;
        bool m_bLoop;
        float m_fVolume = 1f;
        bool m_bPlaying;
        float m_fStartTime;

        public AudioClip clip
        {
            get { return m_clip; }
            set { m_clip = value; }
        }

        public bool loop
        {
            get { return m_bLoop; }
            set { m_bLoop = value; }
        }

        public float volume
        {
            get { return m_fVolume; }
            set { m_fVolume = Mathf.Clamp01(value); }
        }

        public bool isPlaying
        {
            get
            {
                if (!m_bPlaying || m_clip == null)
                {
                    return false;
                }
                return m_bLoop || Time.unscaledTime - m_fStartTime < m_clip.length;
            }
        }

        public void Play()
        {
            m_bPlaying = true;
            m_fStartTime = Time.unscaledTime;
        }

        public void Stop()
        {
            m_bPlaying = false;
        }
    }

    public static class AudioListener
    {
        static float s_fVolume = 1f;

        public static float volume
        {
            get { return s_fVolume; }
            set { s_fVolume = value; }
        }
    }

    // Remembers which clip was played last until Stop.
    public class Animation : Behaviour
    {
        string m_strPlaying;

        public bool isPlaying
        {
            get { return m_strPlaying != null; }
        }

        public bool Play()
        {
            m_strPlaying = string.Empty;
            return true;
        }

        public bool Play(string animation)
        {
            m_strPlaying = animation;
            return true;
        }

        public bool IsPlaying(string name)
        {
            return m_strPlaying == name;
        }

        public void Stop()
        {
            m_strPlaying = null;
        }
    }

    public class Collider : Component
    {
        bool m_bEnabled = true;

        // A disabled collider takes no touches.
        public bool enabled
        {
            get { return m_bEnabled; }
            set { m_bEnabled = value; }
        }
    }

    public class BoxCollider : Collider
    {
    }
}
