/*
 * Each test builds a one-component scene or loads "Level 01". It drives input through
 * Input.mousePosition, Host.MouseButton and PointerInput, and advances time with Host.Frame and
 * Host.Wait. It then asserts positions, colours and lifetimes. An object's end is checked with
 * Unity's == null, which turns true once it is destroyed. Along checks each lightning point
 * against a sideways spread it works out from the distance and the beam's FireRadius.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Camera, effects and sound as the player shows them: alone as one-component scenes, or in "Level 01".
public class EffectsTests : SceneTest
{

    /// <summary>
    /// Sets the pointer, then lets wait seconds of frames run so components reading it in their
    /// updates can respond.
    /// </summary>
    static void Mouse(float x, float y, float wait)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Host.Wait(wait);
    }

    [Fact]
    public void Camera_PixelUnits_DragMoves_MouseSways_CurtainFadesAwayUnderTheCamera()
    {
        Camera ortho = ComponentScene.Build("Ortho2dCamera", null).GetComponent<Camera>();
        Assert.True(ortho.orthographic);
        Assert.Equal(360, ortho.orthographicSize); // half of 720 pixels: a unit a pixel

        Transform move = ComponentScene.Build("MoveCamera", null).transform;
        Host.MouseButton(0, true);
        Mouse(100, 100, 0.1f);
        Mouse(130, 140, 0.1f); // dragged (30, 40): the camera moves with it, 0.01 a pixel
        Assert.Equal(0.3f, move.position.x, 1e-5f);
        Assert.Equal(0.4f, move.position.y, 1e-5f);
        Host.MouseButton(0, false);
        Mouse(500, 500, 0.1f);
        Assert.Equal(0.4f, move.position.y, 1e-5f); // released: it stays

        Transform sway = ComponentScene.Build("CameraEffectMouse", null).transform;
        Mouse(1280, 720, 2f); // top right corner: the whole range, 5° yaw and 3° pitch
        Assert.Equal(5f, sway.eulerAngles.y, 0.05f);
        // A pitch of -3° reads back as 357, since eulerAngles lie in 0..360.
        Assert.Equal(357f, sway.eulerAngles.x, 0.05f);

        Load("Level 01");
        Transform curtain = Find("FadeCamera").transform;
        Assert.Same(Camera.main.transform, curtain.parent);
        Assert.Equal(new Vector3(0, 10, 0), curtain.localPosition);
        Material m = curtain.GetComponentInChildren<Renderer>().sharedMaterial;
        float alpha = m.GetColor("_Color").a;
        Host.Frame();
        // The curtain is already part faded at load and fades further within one frame.
        Assert.True(m.GetColor("_Color").a < alpha && alpha < 1);
        Host.Wait(0.4f);
        // Assert.Null would test the C# reference, still set after Destroy; Unity's == null is
        // what sees the object gone.
        Assert.True(curtain == null);
    }

    [Fact]
    public void Effects_TrailFollowsTheMissile_ExplosionAndCraterEndOnTime_SpriteFadesAway()
    {
        Load("Level 01");
        Func<track, bool> trailing = t => t.isActiveAndEnabled && t.GetComponentInChildren<ParticleSystem>() != null;
        // Up to 900 frames for a missile with a trail; the bound keeps the test from hanging, and
        // First then throws if none came.
        for (int i = 0; i < 900 && !All<track>().Any(trailing); i++) Host.Frame();
        track flying = All<track>().First(trailing);
        ParticleSystem trail = flying.GetComponentInChildren<ParticleSystem>();
        Assert.Same(flying.transform, trail.transform.parent); // the trail rides on the missile
        Assert.True(trail.isPlaying);
        Assert.Equal(0.15f, trail.startSize);
        for (int i = 0; i < 900 && All<ExplosionShuriken>().Length == 0; i++) Host.Frame();
        ExplosionShuriken explosion = All<ExplosionShuriken>()[0];
        CraterEffect crater = All<CraterEffect>()[0];
        Assert.True(explosion.particles[0].isPlaying);
        Assert.Equal(5f, crater.particle.startLifetime);
        // These waits bracket the explosion's end: still there 1.45 s after it appeared, gone by
        // 1.55 s.
        Host.Wait(1.45f);
        Assert.True(explosion != null);
        Host.Wait(0.1f);
        Assert.True(explosion == null); // fullTime 1.5 s
        // With the earlier 1.55 s this makes 5.05 s, just past the crater's 5 s.
        Host.Wait(3.5f);
        Assert.True(crater == null); // the crater's life, 5 s

        SpriteEffect sprite = ComponentScene.Build("SpriteEffect", null).GetComponent<SpriteEffect>();
        Host.Wait(2.9f);
        Assert.Equal(Color.white, sprite.sprite.color); // whole for its LifeTime, 3 s
        // At 2.9 + 3.9 = 6.8 s in, it is nearly transparent but still there.
        Host.Wait(3.9f);
        Assert.True(sprite != null && sprite.sprite.color.a < 0.001f);
        Host.Wait(0.3f);
        Assert.True(sprite == null); // gone once clear
    }

    [Fact]
    public void Sound_PlaysOnATemporaryObjectThatFollowsTheEmitterOrStaysPut_GoneAfterTheClip()
    {
        AudioManager audio = ComponentScene.Build("AudioManager", null).GetComponent<AudioManager>();
        // 22050 samples at 44100 Hz make a 0.5 s clip, which is why Wait(0.5f) ends both sources.
        AudioClip clip = AudioClip.Create("Boom", 22050, 1, 44100, false);
        AudioSource follows = audio.Play(clip, audio.transform, 0.5f);
        AudioSource stays = audio.Play(clip, new Vector3(3, 4, 0));
        Assert.Equal("Audio: Boom", follows.name);
        Assert.True(follows.isPlaying && stays.isPlaying);
        Assert.Equal(0.5f, follows.volume);
        audio.transform.position = new Vector3(-2, 1, 0);
        Host.Frame();
        // The following source took the emitter's new position within one frame; the other stays
        // where it was played.
        Assert.Equal(new Vector3(-2, 1, 0), follows.transform.position);
        Assert.Equal(new Vector3(3, 4, 0), stays.transform.position);
        Host.Wait(0.5f);
        Assert.True(follows == null && stays == null);
        Assert.True(audio != null);
    }

    // Struck at enemies: each lit beam runs 65 points from the fireball to an enemy in range, every point
    // i/64 along the way and off the line by no more than the spread (midpoint displacement: a quarter of
    // the width at the end, then half of it less each level, over six levels)
    [Fact]
    public void Lightning_65PointsAlongTheWay_OffsetsWithinTheSpread_OffOutOfRange()
    {
        Load("Level 01");
        Find("TowerMissile").GetComponent<Tower>().status = UnitStatus.Remove;
        Find("TowerMortal").GetComponent<Tower>().status = UnitStatus.Remove;
        Host.Wait(8f);
        Vector2 at = All<UnitEnemy>()[0].VirtualPosition + Vector2.up;
        // Press on the strike button and release over the map panel at the screen point one unit
        // above the first enemy, as dropping it on the map would.
        PointerInput.Press(Find("StrikeWLightningFireBall"), Vector2.zero);
        PointerInput.Release(Find("MapPanel"), Camera.main.WorldToScreenPoint(at));
        Host.Frame();
        WLightningFireBall ball = All<WLightningFireBall>().Single();
        int lit = 0;
        for (int f = 0; f < 240; f++, Host.Frame())
            foreach (LightningRenderer beam in ball.lightningEffects)
            {
                LineRenderer line = beam.GetComponent<LineRenderer>();
                if (!line.enabled) continue;
                lit++;
                Assert.Equal(65, line.positionCount);
                Vector3 from = line.GetPosition(0);
                Assert.Equal(ball.transform.position, from);
                Assert.Contains(All<UnitEnemy>(), e => Along(line, from, e.transform.position, beam.FireRadius));
            }
        Assert.True(lit > 30);

        Time.timeScale = 0; // the weapon's own aiming waits; the beams still draw
        LightningRenderer b = ball.lightningEffects[0];
        Transform far = All<UnitEnemy>().Select(e => e.transform).OrderBy(t => Vector3.Distance(t.position, ball.transform.position)).Last();
        // The farthest enemy is at least twice FireRadius away, which Along treats as out of range
        // and which turns the beam off below.
        Assert.True(Vector3.Distance(far.position, ball.transform.position) >= 2 * b.FireRadius);
        b.SetTarget(ball.transform, far);
        Host.Frame();
        Assert.False(b.GetComponent<LineRenderer>().enabled);
        Transform near = All<UnitEnemy>().Select(e => e.transform).OrderBy(t => Vector3.Distance(t.position, ball.transform.position)).First();
        b.SetTarget(ball.transform, near);
        Host.Frame();
        Assert.True(Along(b.GetComponent<LineRenderer>(), ball.transform.position, near.position, b.FireRadius));
    }

    static bool Along(LineRenderer line, Vector2 from, Vector2 to, float fireRadius)
    {
        float d = Vector2.Distance(from, to);
        // A beam counts only if it is on and its target is nearer than 2 × FireRadius.
        if (!line.enabled || d >= 2 * fireRadius) return false;
        // Example: FireRadius 2 and d 1 give width 1 × 10 / 1 = 10 and spread (2.5 + 10 + 3.5) × 1
        // / 64 = 0.25.
        float width = d * 10 / (fireRadius / 2), spread = (width / 4 + width + 3.5f) * d / 64;
        Vector2 dir = (to - from) / d;
        for (int i = 1; i < 65; i++)
        {
            Vector2 p = (Vector2)line.GetPosition(i) - from;
            // The projection on the beam's direction must be d × i / 64, so points are evenly
            // spaced and moved only sideways; i = 64 puts the last one at the target.
            if (Mathf.Abs(p.x * dir.x + p.y * dir.y - d * i / 64) > 1e-3f) return false;
            // The 2D cross product is the sideways distance from the straight line.
            if (Mathf.Abs(dir.x * p.y - dir.y * p.x) > spread) return false;
        }
        return true;
    }

    [Fact]
    public void DrawPath_1026PointsFromTheFirstPairToTheLast_ThroughEachKeyPoint()
    {
        DrawPath path = ComponentScene.Build("DrawPath", null).GetComponent<DrawPath>();
        Host.Frame();
        Vector3[] p = path.controlPoints;
        Assert.Equal(1026, p.Length);
        Assert.Equal(new Vector3(1.44375f, 5.1125f, 0), p[0]); // (231, -50) doubled, over 320, y from 1536
        Assert.Equal(new Vector3(1.025f, -0.2625f, 0), p[1025]); // (164, 810)
        // 41 gaps of 25 points between the 42 key points give 41 × 25 + 1 = 1026, so key point k
        // sits at index 25k.
        for (int k = 0; k < 42; k++)
            Assert.Equal((Vector2)path.inputPoints[k], (Vector2)p[k * 25]);
    }

    [Fact]
    public void TraceShot_Flies30AFrameToItsTarget_GoneWhenWithinAStep()
    {
        Load("TraceShot"); // first frame: 30 of the 500 to (400, 300)
        TraceShot shot = All<TraceShot>().Single();
        Assert.Equal(180, shot.transform.eulerAngles.z, 0.01f);
        // Loading already ran frame 1, so only later passes advance a frame.
        for (int f = 1; f <= 16; f++)
        {
            if (f > 1) Host.Frame();
            // The target is 500 away at (400, 300), so each 30 step adds 30 × 0.8 in x and 30 ×
            // 0.6 in y; after 16 frames it has gone 480.
            Assert.Equal(30f * f * 0.8f, shot.transform.position.x, 0.01f);
            Assert.Equal(30f * f * 0.6f, shot.transform.position.y, 0.01f);
        }
        Assert.True(shot != null); // 20 short of the target
        Host.Frame();
        // With 20 left, less than one step, the shot is gone after the next frame.
        Assert.True(shot == null);
    }
}
