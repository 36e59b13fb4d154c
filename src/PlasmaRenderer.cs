/*
 * Draws a straight two-point beam with a scrolling texture from a source transform to a target
 * point. The beam refreshes every RateMove seconds while a target is set and deltaTime is not
 * zero. The end point is the target's position or, when trRotate is set, a point along trRotate's
 * up axis at the target's distance. The flares and the line are switched on once per engagement
 * through isBeginAnimate, and switched off once through isEndAnimate.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class PlasmaRenderer : MonoBehaviour
{

	public float RateMove = 0.01f;
	public float UVTime;
	public Transform trSourceLightning;
	public Transform trTargetLightning;
	public Transform trRotate;
	private Transform trCurrent;
	
	private Vector3 targetPoint;
	private LineRenderer lineRenderer;
	private float initialBeamOffset;
	private float currTimeMove;

	public ParticleSystem startFlareEffect;
	private Transform startFlareEffectTransform;
	private bool isstartFlareEffect;

	public ParticleSystem endFlareEffect;
	private Transform endFlareEffectTransform;
	private bool isendFlareEffect;

	public bool isLocalPosition;



	public bool isTarget;
	private bool isBeginAnimate;
	private bool isEndAnimate;

	void Start()
	{
		if (trSourceLightning != null && trTargetLightning != null) {
			// Targets assigned in the Inspector start the beam without a call to SetTarget.
			isTarget = true;
		}
		if (lineRenderer==null) {
				lineRenderer = GetComponent<LineRenderer> ();
		}
		lineRenderer.enabled=false;
		lineRenderer.SetVertexCount (2);
		initialBeamOffset = Random.Range(0f, 5f);
		// Starting the timer at RateMove makes the first targeted frame refresh the beam
		// immediately.
		currTimeMove = RateMove; 
		trCurrent = transform;

		if (startFlareEffect != null) {
			startFlareEffectTransform = startFlareEffect.transform;
			isstartFlareEffect=true;
		}

		if (endFlareEffect != null) {
			endFlareEffectTransform = endFlareEffect.transform;
			isendFlareEffect=true;
		}

	}

	public void SetTarget(Transform trSource, Transform trTarget)
	{
		trSourceLightning = trSource;
		trTargetLightning = trTarget;
		isTarget = true;
	}

	public void ClearTarget()
	{
		trSourceLightning = null;
		trTargetLightning = null;
		isTarget = false;
	}
	void Update()
	{
		// A zero deltaTime, as while timeScale is 0, freezes the beam as it is; it neither updates
		// nor shuts down.
		if (Time.deltaTime != 0) {
			if (isTarget && trSourceLightning!=null && trTargetLightning!=null) {
				currTimeMove += Time.deltaTime;
				if (currTimeMove >= RateMove) {
					isEndAnimate = false;
					currTimeMove = 0;

					if (trRotate != null) {
						// Aims along trRotate's up axis at the target's distance. A target 5 units
						// from trRotate gives a point 5 units along that axis from trRotate's
						// position.
						targetPoint = (trRotate.rotation * Vector3.up).normalized;
						float dist = (trTargetLightning.position - trRotate.position).magnitude;

						targetPoint *= dist;
						targetPoint+=trRotate.position;

					} else {
						targetPoint=trTargetLightning.position;
					}


					if (isstartFlareEffect) {

						startFlareEffectTransform.position = trSourceLightning.position;
					}

					if (isendFlareEffect) {

						endFlareEffectTransform.position = targetPoint;
					}


					if (!isBeginAnimate) {
						isBeginAnimate = true;


						if (isstartFlareEffect) {
							if (!startFlareEffect.gameObject.activeSelf) {
								startFlareEffect.gameObject.SetActive (true);
							}
							startFlareEffect.Play ();
						}

						if (isendFlareEffect) {
							if (!endFlareEffect.gameObject.activeSelf) {
								endFlareEffect.gameObject.SetActive (true);
							}
							endFlareEffect.Play ();
						}


						if (!lineRenderer.enabled) {
							lineRenderer.enabled = true;
						}
					}
					// Scrolls the texture horizontally over time, shifted by initialBeamOffset
					// (random, 0 to 5). sharedMaterial changes the material shared by every
					// renderer that uses it.
					lineRenderer.sharedMaterial.SetTextureOffset ("_MainTex", new Vector2 (Time.time * UVTime + initialBeamOffset, 0));

					if (!isLocalPosition) {
						lineRenderer.SetPosition (0, trSourceLightning.position);
						lineRenderer.SetPosition (1, targetPoint);
					} else {
						// Positions are made relative to this object's position, for a line drawn
						// in local space.
						lineRenderer.SetPosition (0, trSourceLightning.position - trCurrent.position);
						lineRenderer.SetPosition (1, targetPoint - trCurrent.position);
					}
				}
			} else {
				if(!isEndAnimate)
				{
					isEndAnimate = true;
					isBeginAnimate = false;
					if (lineRenderer.enabled) {
						lineRenderer.enabled = false;
					}

					if (isstartFlareEffect) {
						startFlareEffect.Stop ();
						if (startFlareEffect.gameObject.activeSelf) {
							startFlareEffect.gameObject.SetActive (false);
						}
					}

					if (isendFlareEffect) {
						endFlareEffect.Stop ();
						if (endFlareEffect.gameObject.activeSelf) {
							endFlareEffect.gameObject.SetActive (false);
						}
					}

				}


			}
		}
	}
}
