/// <summary>
/// Names the purchasable packs, including three revive packs.
/// </summary>
public enum ProductName
{
	AlphaPack,
	ColossalPack,
	JumboPack,
	LegendRevivePack,
	MammothPack,
	MasterRevivePack,
	NoviceRevivePack,
	UmpteenPack
}
