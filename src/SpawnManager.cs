/*
 * Singleton, set in Awake, that clones a prototype Symbol or a destroy-effect transform. Each
 * Spawn overload instantiates the prototype, gets its Symbol component and calls Init, either with
 * an index, with no index, or after placing it at a position. SpawnDestroyEffect tints the
 * effect's sprite and schedules the clone's removal.
 */
using UnityEngine;

public class SpawnManager : MonoBehaviour {
	
	public static SpawnManager Instance;
	
	public Transform destroyEffect;
	
	void Awake()
	{
		// Instance points to whichever SpawnManager woke last.
		Instance = this;
	}
	
	public Symbol symbolPrototype;
	
	public virtual Symbol Spawn(int index)
	{
		// Index -2 creates nothing and returns null, so callers must handle a null Symbol.
		if(index == -2)
			return null;
		// Instantiating a Transform clones its whole GameObject, including the Symbol component.
		Transform coin = (Transform)Instantiate(symbolPrototype.transform);
		
		Symbol symbol = coin.GetComponent<Symbol>();
		symbol.Init(index);
		return symbol;
	}
	
	public Symbol Spawn()
	{
		Transform coin = (Transform)Instantiate(symbolPrototype.transform);
		
		Symbol symbol = coin.GetComponent<Symbol>();
		symbol.Init();
		return symbol;
	}
	
	public Symbol Spawn(Vector3 position)
	{
		Transform coin = (Transform)Instantiate(symbolPrototype.transform);
		coin.position = position;
		Symbol symbol = coin.GetComponent<Symbol>();
		symbol.Init();
		return symbol;
	}
	
	public Transform SpawnDestroyEffect(Color color, float destroyAfterDelay)
	{
		Transform dEffect = (Transform)Instantiate(destroyEffect);
		
		dEffect.GetComponent<SpriteRenderer>().color = color;
		
		// Destruction is scheduled, so the returned transform stays usable until the delay passes.
		Destroy(dEffect.gameObject, destroyAfterDelay);
		return dEffect;
	}
}
