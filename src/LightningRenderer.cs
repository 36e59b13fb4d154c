/*
 * Draws a jagged 2D lightning bolt between two transforms with a LineRenderer, and reshapes it
 * every frame while a target is set and the ends are closer than twice FireRadius. Update either
 * calls lightningDraw or runs a one-time shutdown. lightningDraw fills LightningArray with
 * perpendicular offsets by midpoint displacement, then writes all 65 vertices. Optional flare
 * particle systems follow the two ends; they are started once per active streak and stopped once
 * when it ends.
 */
using UnityEngine;

public class LightningRenderer: MonoBehaviour {

	const int MAX_LENGTH_LIGHTNING = 64;
	Transform trSourceLightning;
	Transform trTargetLightning;
	private LineRenderer lineRenderer;

	public float FireRadius=5;
	public ParticleSystem startFlareEffect;
	private Transform startFlareEffectTransform;
	private bool isPlay_startFlareEffect;

	private bool isstartFlareEffect;
		
	public ParticleSystem endFlareEffect;
	private Transform endFlareEffectTransform;
	private bool isPlay_endFlareEffect;

	private bool isendFlareEffect;



	/// <summary>
	/// Sideways offset of each vertex, in step lengths. Index 0 stays 0, so the bolt starts exactly
	/// at the source.
	/// </summary>
	private int[] LightningArray=new int[MAX_LENGTH_LIGHTNING+1];
	public bool isTarget;
	/// <summary>
	/// Latch so the shutdown branch runs once per disengagement rather than every frame.
	/// </summary>
	private bool isEndAnimate;

	private int COUNT_NODES_POINT;
	private int COUNT_LEVEL_LIGHTNING;
	private int LENGTH_LIGHTNING;
	private int MAX_WIDTH_LIGHTNING;



	void Start () {
		if (lineRenderer==null) {
			lineRenderer = GetComponent<LineRenderer> ();
		}
		if (lineRenderer.enabled) {
			lineRenderer.enabled=false;
		}

		lineRenderer.SetVertexCount(MAX_LENGTH_LIGHTNING+1);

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
	void Update () {
		if (Managers.isGameWork_cached) {

			// Beyond 2 * FireRadius (measured as 3D distance), the bolt hides just as if the
			// target were cleared.
			if (isTarget && trSourceLightning!=null && trTargetLightning!=null && Vector3.Distance(trSourceLightning.position, trTargetLightning.position) < FireRadius*2f) {
				isEndAnimate = false;
				lightningDraw((Vector2)trSourceLightning.position,(Vector2)trTargetLightning.position,1,1,lineRenderer);

				if (!lineRenderer.enabled) {
					lineRenderer.enabled = true;
				}
			} else {
				if(!isEndAnimate)
				{
					isEndAnimate = true;

					if (lineRenderer.enabled) {
						lineRenderer.enabled = false;
					}



					if (isstartFlareEffect) {
						if (isPlay_startFlareEffect) {
							isPlay_startFlareEffect = false;
							startFlareEffect.Stop ();
						}
					}
					
					if (isendFlareEffect) {
						if (isPlay_endFlareEffect) {
							isPlay_endFlareEffect = false;
							endFlareEffect.Stop ();
						}
					}

				}

			}
		}
	}

	private void lightningDraw(Vector2 startPoint, Vector2 endPoint, int levelEnclosure, int CountLightning, LineRenderer lineRender) {

		// The flares move every frame, but Play runs only on the first frame of a streak, so the
		// effect is not restarted constantly.
		if (isstartFlareEffect) {
			startFlareEffectTransform.position=(Vector3)startPoint;
			if(!isPlay_startFlareEffect)
			{
				startFlareEffect.Play();
				isPlay_startFlareEffect=true;
			}
		}
		
		if (isendFlareEffect) {
			endFlareEffectTransform.position=(Vector3)endPoint;
			if(!isPlay_endFlareEffect)
			{
				endFlareEffect.Play();
				isPlay_endFlareEffect=true;
			}
		}

		float pointsDistance = Vector2.Distance(startPoint, endPoint);

		COUNT_NODES_POINT = (1);
		COUNT_LEVEL_LIGHTNING = (6);
		LENGTH_LIGHTNING = (MAX_LENGTH_LIGHTNING);
		MAX_WIDTH_LIGHTNING = (10);
		if (pointsDistance > (50)) {
			MAX_WIDTH_LIGHTNING = (15);
		}
		// Example: distance 4, width 10 and FireRadius 5 give 4 * 10 / 2.5 = 16. Because Update
		// draws only under 2 * FireRadius, width 15 applies only when FireRadius is above 25.
		float MAX_CHECK_WIDTH_LIGHTNING = pointsDistance * MAX_WIDTH_LIGHTNING / (FireRadius/2f);

		for (int i = 0; i<=MAX_LENGTH_LIGHTNING; i++) {
			LightningArray[i] = 0;
		}

		float tempFl = MAX_CHECK_WIDTH_LIGHTNING / Mathf.Pow(2,levelEnclosure);

		if (tempFl < 1) {
			tempFl = 1;
		}

		// Integer Random.Range excludes its maximum, so with tempFl 8 the last vertex gets an
		// offset from -4 to 3. The bolt's end moves, but its start does not.
		LightningArray[LENGTH_LIGHTNING] = Random.Range(0, (int)tempFl) - (int)(tempFl / 2);

		for (int level = 0; level<COUNT_LEVEL_LIGHTNING; level++) {
			float flLightningIndex;
			int iLightningIndex;
			int iLightningIndexLeft;
			int iLightningIndexRight;
			int iLightningIndexMiddle;
			int iMaxWidth;
			
			// Level L splits the 64 steps into 2^L spans and sets each span's midpoint to the mean
			// of its ends plus noise. Levels 0 to 5 fill every index from 1 to 63.
			int LevelLoopCount = (int)Mathf.Pow(2, level);
			
			for (int areasCount = 0; areasCount<LevelLoopCount; areasCount++) {
				flLightningIndex = areasCount * (LENGTH_LIGHTNING / LevelLoopCount) + (LENGTH_LIGHTNING / LevelLoopCount / 2);
				iLightningIndex = (int)flLightningIndex;
				iLightningIndexLeft = areasCount * (LENGTH_LIGHTNING / LevelLoopCount);
				iLightningIndexRight = areasCount * (LENGTH_LIGHTNING / LevelLoopCount) + LENGTH_LIGHTNING / LevelLoopCount;
				
				iLightningIndexMiddle = (LightningArray[iLightningIndexLeft] + LightningArray[iLightningIndexRight]) / 2;
				// Noise halves at each level. With spread 16, level 0 gives offsets from -8 to 8,
				// and level 5 gives width (int)0.5 + 1 = 1, so its offset is always 0.
				iMaxWidth = (int)(MAX_CHECK_WIDTH_LIGHTNING / LevelLoopCount) + 1;
				LightningArray[iLightningIndex] = Random.Range(0, iMaxWidth) - iMaxWidth / 2 + iLightningIndexMiddle;
			}
		}

		// LengthY is the per-step x delta and LenghtX the y delta. The orthogonal pair is that
		// step turned 90 degrees, so one offset unit moves a vertex one step length sideways.
		float LengthY = (endPoint.x - startPoint.x) / LENGTH_LIGHTNING;
		float LenghtX = (endPoint.y - startPoint.y) / LENGTH_LIGHTNING;

		float LengthY_Ortogonal = -LenghtX;
		float LengthX_Ortogonal = LengthY;

		// Branches recurse only while levelEnclosure is below CountLightning. Update passes 1 for
		// both, so no branches are drawn from there.
		if (levelEnclosure < CountLightning) {
			int CountLightningsNodes = Random.Range(0, COUNT_NODES_POINT) + 1;
			for (int nodePointNumber = 0; nodePointNumber < CountLightningsNodes; nodePointNumber++) {
				int randomPointLevel = Random.Range(0, LENGTH_LIGHTNING - LENGTH_LIGHTNING / 4);
				int startLightnuingPointX = (int)(randomPointLevel * LengthY + LightningArray[randomPointLevel] * LengthY_Ortogonal + startPoint.x);
				int startLightnuingPointY = (int)(randomPointLevel * LenghtX + LightningArray[randomPointLevel] * LengthX_Ortogonal + startPoint.y);
				
				tempFl = MAX_CHECK_WIDTH_LIGHTNING / Mathf.Pow(2, levelEnclosure);
				if (tempFl < 2) {
					tempFl = 2;
				}
				tempFl = Random.Range(0, (int)tempFl) - tempFl / 2;
				int endLightningPointX = (int)(endPoint.x + tempFl * LengthY_Ortogonal);
				int endLightningPointY = (int)(endPoint.y + tempFl * LengthX_Ortogonal);
				lightningDraw(new Vector2(startLightnuingPointX, startLightnuingPointY), new Vector2(endLightningPointX, endLightningPointY), levelEnclosure + 1, CountLightning, lineRenderer);
			}
		}
		
		float tempY;
		float tempX;
		tempY = tempX = 0;

		lineRender.SetPosition(0,new Vector3(startPoint.x,startPoint.y,0));
		// Vertex k lies k steps along the line plus LightningArray[k] steps sideways, for k from 1
		// to 64.
		for (int numPoint = 0; numPoint<LENGTH_LIGHTNING; numPoint++) {
			tempY += LengthY;
			tempX += LenghtX;
			float modTempX, modTempY;
			modTempX = tempY + LengthY_Ortogonal * LightningArray[numPoint+1];
			modTempY = tempX + LengthX_Ortogonal * LightningArray[numPoint+1];

			Vector3 newPos=new Vector3(startPoint.x + modTempX,startPoint.y + modTempY,0);

			lineRender.SetPosition(numPoint+1,newPos);
		}

	}
}
