using App.Data;
using UnityEngine;

/// <summary>
/// Base of the game's components. The static data, the battle model and its view are shared by all
/// of them and made when first used.
/// </summary>
public class ActiveComponent:MonoBehaviour
{
	static StaticData _loadedStaticData;
	static BattleModel _battleModel;
	static View _battleView;

	protected static StaticData _staticData => _loadedStaticData ??= StaticData.Load();
	protected static BattleModel _model => _battleModel ??= new BattleModel();
	protected static View _view => _battleView ??= new View(_model);

	public void Init()
	{
		OnInit();
	}

	protected virtual void OnInit()
	{
	}
}
