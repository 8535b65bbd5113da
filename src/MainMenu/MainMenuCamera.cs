/*
 * Keeps the main-menu camera over one zone at a time, placing each zone's anchor between its 4:3
 * and wide-screen positions according to the screen's aspect ratio. A single-finger swipe counts
 * only once the camera has settled near its zone and no level or settings panel is open; it then
 * selects the connected zone whose direction best matches the swipe. LateUpdate glides the camera
 * toward the chosen zone with SmoothDamp, or follows the shake object while its animation plays.
 * Swipe transitions and teleports store the active zone in DataManager, refresh the medal count
 * and swap the ambient sound. A teleport jumps straight to the zone behind a fade to black.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MainMenu
{
    [RequireComponent(typeof(Camera))]
    public class MainMenuCamera : MonoBehaviour
    {
        public List<Zone> zonesPoints;
        public Vector3 offset;

        public float maxAngle;
        public float transitionSpeed;

        public float requiredDeltaDistance;

        public LevelManager levelManager;
        public GameObject settingsPanel;

        public MainMenuCameraShake shake;

        public MedalCountDisplay medalCountDisplay;

        /// <summary>
        /// Reads the zone set by Start, a swipe transition or a teleport, so it can only be used
        /// after Start has run.
        /// </summary>
        public int CurrentZoneId { get { return _currentZonePoint.zoneId; } }

        public AudioSource ambientSoundPlayer;

        public Image fadeInOut;
        public float fadeDuration;

        private Zone _currentZonePoint;
        private Vector2 _startSwipePosition;
        private Vector3 _velocity;
        /// <summary>
        /// Transparent and opaque black, the two end colors of the fade overlay.
        /// </summary>
        private Color _min = new Color(0, 0, 0, 0);
        private Color _max = new Color(0, 0, 0, 1);
        /// <summary>
        /// Width-over-height ratio at which a zone's sixteenNine position is used exactly;
        /// fourThree is the ratio for its fourThree position.
        /// </summary>
        private const float sixteenNine = 2.1653f;
        private const float fourThree = 1.333333f;

        private Camera _camera;

        private bool _isTeleporting;

        /// <summary>
        /// -1 means no finger is tracked; only the finger that began the swipe can finish it.
        /// </summary>
        private int m_CurrentFingerId = -1;

        public void Awake()
        {
            // The aspect ratio is read from Camera.main, which is not necessarily the Camera
            // required on this object.
            _camera = Camera.main;
        }

        public void Start()
        {
            SetCurrentZone(DataManager.GetActiveZone());
        }

        public void SetCurrentZone(int zone)
        {
            // The stored zone id is used as the list index, so each zone's position in zonesPoints
            // must equal its zoneId.
            _currentZonePoint = zonesPoints[zone];
            // Snaps at once without smoothing, so Start and teleports place the camera directly on
            // the zone.
            transform.position = CalculateZonePosition(_currentZonePoint) + offset;
            // Passing init records the count without playing the medal animation for a zone the
            // camera simply arrives at.
            medalCountDisplay.UpdateCount(_currentZonePoint.zoneId, true);

            RefreshAmbientSound();
        }

        private void RefreshAmbientSound()
        {
            // Playback restarts only when the clip name differs or either clip is null, so moving
            // between zones that share a sound does not restart it.
            if (ambientSoundPlayer.clip == null || _currentZonePoint.ambientSound == null || ambientSoundPlayer.clip.name != _currentZonePoint.ambientSound.name)
            {
                ambientSoundPlayer.clip = _currentZonePoint.ambientSound;

                ambientSoundPlayer.Play();
            }
        }

        private Vector3 CalculateZonePosition(Zone zone)
        {
            // Example: aspect 1.333 gives 0 (the fourThree position), 2.1653 gives 1, and 16:9
            // (1.778) gives about 0.534; Vector3.Lerp clamps, so other ratios use the nearer end.
            float aspectFraction = (_camera.aspect - fourThree) / (sixteenNine - fourThree);
            return Vector3.Lerp(zone.fourThree, zone.sixteenNine, aspectFraction);
        }

        public void Update()
        {
            // Only the first touch is examined, and a touch over UI is skipped before any phase
            // handling.
            if (Input.touchCount == 0) return;
            Touch touch = Input.GetTouch(0);
            bool isTouchOverUI = EventSystem.current.IsPointerOverGameObject(touch.fingerId);
            if (isTouchOverUI)
            {
                return;
            }

            if (touch.phase == TouchPhase.Began)
            {
                // A new swipe starts only when no other finger is being tracked.
                if (m_CurrentFingerId == -1)
                {
                    m_CurrentFingerId = touch.fingerId;

                    _startSwipePosition = touch.position;
                }
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                if (touch.fingerId == m_CurrentFingerId)
                {
                    m_CurrentFingerId = -1;

                    Vector3 currentPosition = CalculateZonePosition(_currentZonePoint);

                    // Blocked while the camera is still more than 8 units from its resting point
                    // or a panel is open; the finger id is already cleared, so the next touch can
                    // start fresh.
                    if (Vector3.Distance(transform.position, currentPosition + offset) > 8 || levelManager.levelPanel.gameObject.activeInHierarchy || settingsPanel.activeInHierarchy)
                    {
                        return;
                    }

                    // Screen-pixel distance between where the touch began and ended, compared
                    // against requiredDeltaDistance.
                    float deltaDistance = (touch.position - _startSwipePosition).magnitude;

                    if (deltaDistance < requiredDeltaDistance)
                    {
                        return;
                    }

                    // Start minus end, so the vector points against the finger's motion; dragging
                    // left gives positive x, matching zones that lie toward world +x.
                    float deltaPositionY = _startSwipePosition.y - touch.position.y;
                    float deltaPositionX = _startSwipePosition.x - touch.position.x;

                    Vector2 swipe = new Vector2(deltaPositionX, deltaPositionY);
                    FindZone(swipe);
                }
            }
        }

        private void FindZone(Vector2 swipe)
        {
            Vector3 currentPosition = CalculateZonePosition(_currentZonePoint);
            float minAngle = Mathf.Infinity;
            Zone bestZone = null;
            foreach (Zone zone in _currentZonePoint.connectedZones)
            {
                Vector3 zonePosition = CalculateZonePosition(zone);
                Vector3 direction = zonePosition - currentPosition;
                // The Vector3 direction converts to a Vector2 that keeps x and y and drops z, so
                // the z offset between zones is ignored here.
                float angle = Vector2.Angle(direction, swipe);
                if (angle < minAngle)
                {
                    minAngle = angle;
                    bestZone = zone;
                }
            }

            // Example: with maxAngle 45, a swipe 30° off one zone's direction picks that zone,
            // while 50° off every zone does nothing; nothing changes during a teleport.
            if (minAngle < maxAngle && bestZone != null && !_isTeleporting)
            {

                StartTransition(bestZone);
            }
        }

        public void LateUpdate()
        {
            Vector3 zonePosition = CalculateZonePosition(_currentZonePoint);

            Vector3 shakePosition = zonePosition;
            // While shaking, the camera is pinned to the zone plus the shake object's local x and
            // z offset, and smoothing is skipped.
            if (shake.IsPlaying)
            {
                shakePosition.x += shake.transform.localPosition.x;
                shakePosition.z += shake.transform.localPosition.z;

                transform.position = shakePosition + offset;

                return;
            }

            if (transform.position != zonePosition + offset)
            {
                // smoothTime is transitionSpeed times the frame time, so the glide depends on
                // frame rate; a larger transitionSpeed means a slower approach.
                transform.position = Vector3.SmoothDamp(transform.position, zonePosition + offset, ref _velocity, transitionSpeed * Time.deltaTime);
            }
        }

        private void OnDisable()
        {
            // Saves DataManager state whenever this object is disabled, including when it is
            // destroyed with its scene.
            DataManager.Save();
        }
        private void StartTransition(Zone zone)
        {
            // A zone needing a higher level than LevelMax is refused and the swipe is used up; on
            // success only the target changes, and LateUpdate does the moving.
            if (levelManager.LevelMax >= zone.levelRequired)
            {
                _currentZonePoint = zone;
                DataManager.SetActiveZone(zone.zoneId);
                medalCountDisplay.UpdateCount(zone.zoneId, true);

                RefreshAmbientSound();
            }
        }

        public void TeleportToZone(int zoneId)
        {
            // Stored at once, while the camera only switches after the screen has faded to black.
            DataManager.SetActiveZone(zoneId);
            StartCoroutine(TeleportCoroutine(zoneId));
        }

        /// <summary>
        /// Fades in over fadeDuration, snaps with SetCurrentZone, fades out, then hides the
        /// overlay. The real-time waits keep it running while timeScale is zero, and _isTeleporting
        /// blocks swipe transitions throughout.
        /// </summary>
        IEnumerator TeleportCoroutine(int zoneId)
        {
            _isTeleporting = true;
            fadeInOut.gameObject.SetActive(true);

            StartCoroutine(FadeIn());
            yield return new WaitForSecondsRealtime(fadeDuration);
            SetCurrentZone(zoneId);

            StartCoroutine(FadeOut());
            yield return new WaitForSecondsRealtime(fadeDuration);

            fadeInOut.gameObject.SetActive(false);
            _isTeleporting = false;
        }

        IEnumerator FadeOut()
        {
            float startTime = Time.unscaledTime;
            Color color = _max;

            // Driven by unscaled time; the loop ends on the frame t clamps to 1 and the color
            // equals _min exactly.
            while (color != _min)
            {
                float t = (Time.unscaledTime - startTime) / fadeDuration;
                t = Mathf.Clamp01(t);
                color = Color.Lerp(_max, _min, t);
                fadeInOut.color = color;
                yield return new WaitForEndOfFrame();
            }
        }

        IEnumerator FadeIn()
        {
            float startTime = Time.unscaledTime;
            Color color = _min;

            while (color != _max)
            {
                float t = (Time.unscaledTime - startTime) / fadeDuration;
                t = Mathf.Clamp01(t);
                color = Color.Lerp(_min, _max, t);
                fadeInOut.color = color;
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
