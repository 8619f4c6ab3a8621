/// <summary>
/// Nine pool keys numbered from 0, Bullet at 0 and EnemyBullet at 8.
/// </summary>
public enum BulletPoolType
{
	Bullet,
	BulletSpark,
	BulletCatchEnemy,
	BulletCatchEnemySpark,
	Bullet_001,
	Bullet_002,
	Bullet_003,
	Bullet_004,
	EnemyBullet
}
