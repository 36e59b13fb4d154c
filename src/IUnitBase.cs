/// <summary>
/// A unit of the level: enemy, tower or weapon. Only one of _UnitEnemy, _Tower, _Weapon is set.
/// </summary>
public interface IUnitBase
{
    EngineDefine.UNIT_TYPE UnitType { get; }

    UnitEnemy _UnitEnemy { get; }

    Tower _Tower { get; }

    Weapon _Weapon { get; }

    string UniqueName { get; set; }

    UnitStatus status { get; set; }
}
