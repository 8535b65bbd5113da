/// <summary>
/// Enemy kinds, each pinned to an explicit integer value from 0 to 10.
/// </summary>
public enum BubbleEnemyType{
	Arbaletriere = 0,
	Archer = 1,
	ArcherIncendiaire = 2,
	ArmureMarchante = 3,
	Berserk = 4,
	Hermes = 5,
	Knight = 6,
	MageSoin = 7,
	MageTemps = 8,
	MageVolcano = 9,
	SuicideBomber = 10
}
