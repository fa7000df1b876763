// The events that a tank tells its CallBackFunction of.
public enum TK_EVENT
{
	OnHello,
	OnCollision,
	OnReadyToFire,
	OnOutOfGas,
	OnMoveDone,
	OnHit,
	OnOutOfAmmo,
	OnGetItem,
	OnDetectTank,
	OnDetectItem,
	OnBye
}
