using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using EngineDefine;

// "Level 01", the strikes: the map panel (PanelStrikeEvent), and for each strike weapon a button
// `Strike` + weapon class (Button, ButtonSendMessage -> StrikeBase) with the weapon's prefab and the
// values the weapon reads from Dictionary_CurrentValue ("Name=value;…").
public static class StrikeScenePart
{
    public static void Build(Transform canvas)
    {
        // The map under the buttons: a press and release on it is the strike's point
        GameObject map = MenuSceneScene.Ui("MapPanel", canvas);
        map.AddComponent<Image>();
        map.AddComponent<PanelStrikeEvent>();

        // Bombers come in from below the map, the mine and the fireball appear at the point
        Strike(Level01Scene.Shell<WBomber>("Bomber", WEAPON_TYPE.BOMBER), new Vector2(-6, -3),
            "Power=60;FireRadiusWeapon=2.5;WeaponVelosityMin=6;WeaponVelosityMax=7;ArmorDestructionForce=0.1");
        Strike(Level01Scene.Shell<WBomberEmp>("BomberEmp", WEAPON_TYPE.EMP), new Vector2(6, -3),
            "Power=20;FireRadiusWeapon=3;WeaponVelosityMin=6;WeaponVelosityMax=7;VelosityCoeff=0.5;LifeTime=5");

        WBomberMine mine = Level01Scene.Shell<WBomberMine>("BomberMine", WEAPON_TYPE.BOMBER_MINE);
        mine.gameObject.tag = "WeaponMine";
        Strike(mine, Vector2.zero, "Power=80;FireRadiusWeapon=1.5;ArmorDestructionForce=0.1");

        // Range 20, cut to 35 % (7) by the missile itself: launched 7 away, its arc has amplitude 1
        WMissleNuclear nuclear = Level01Scene.Shell<WMissleNuclear>("MissleNuclear", WEAPON_TYPE.NUCLEAR);
        nuclear.MaxTargetDistance = 20f;
        nuclear.offsetMissleVector = new Vector3(0.2f, 0, 0);
        Strike(nuclear, new Vector2(0, -7), "Power=150;FireRadiusWeapon=4;WeaponVelosity=5;ArmorDestructionForce=0.2");

        WLightningFireBall fireBall = Level01Scene.Shell<WLightningFireBall>("LightningFireBall", WEAPON_TYPE.LIGHTNING_FIREBALL);
        fireBall.lightningEffects = new LightningRenderer[3];
        for (int i = 0; i < fireBall.lightningEffects.Length; i++)
        {
            GameObject beam = new GameObject("lightningEffect" + i);
            beam.transform.SetParent(fireBall.transform, false);
            beam.AddComponent<LineRenderer>();
            fireBall.lightningEffects[i] = beam.AddComponent<LightningRenderer>();
        }
        fireBall.sndLightningFire = fireBall.sndFXFire.gameObject.AddComponent<AudioSource>();
        fireBall.sndLightningFire.outputAudioMixerGroup = Prefabs.SoundGroup();
        Strike(fireBall, Vector2.zero, "Power=30;FireRadiusWeapon=3;DamageCountTargets=3;LightningPower=10;LightningLifeTime=6;" +
            "LightningDelayMoving=1;LightningFireReload=0.5;WeaponVelosity=1;DispersionWeaponVelosity=0.5;ArmorDestructionForce=0");

        // The buttons: ButtonSendMessage reaches StrikeBase.ButtonClick_Down on a press
        void Strike(Weapon weapon, Vector2 startOffset, string values)
        {
            GameObject go = MenuSceneScene.Ui("Strike" + weapon.GetType().Name, canvas);
            go.AddComponent<Image>();
            Button button = go.AddComponent<Button>();
            StrikeBase strike = go.AddComponent<StrikeBase>();
            strike.WeaponPrefab = weapon.gameObject;
            strike.StartOffset = startOffset;
            foreach (string pair in values.Split(';'))
            {
                string[] nv = pair.Split('=');
                strike.Values.Add(new StrikeBase.StrikeValue { Name = nv[0], Value = float.Parse(nv[1], CultureInfo.InvariantCulture) });
            }
            ButtonSendMessage send = go.AddComponent<ButtonSendMessage>();
            send.btn = button;
            send.Target = strike;
        }
    }
}
