public enum EnemyAIType {
	Walk_Detected,
	Slient_Detected
}

// Stone is not first: BulletBase's default shoot type must not be Stone.
public enum EnemyShootType {
	ShootStraight,
	ShootFollow,
	ShootCannon,
	Stone
}

public enum CannonAttackType {
	Ns_Di_Bo_Down
}

public enum AttackType {
	Ns_Di_Bo_Down,
	Physic,
	PhysicBulletMultiDirection,
	PhysicBulletRotation,
	PhysicType2
}

public enum EventCategory {
	LevelFail,
	ClickReplayGameDefeat,
	ClickRelifeInDefeatScreen,
	InAppSuccess,
	InAppFail,
	BuyLife,
	BuyKame,
	BuyPower
}

public enum ScreenTrack {
	ShopScene
}
