/*
 * Pushes the neighbours of this object's Symbol outward for a moment and then puts them back.
 * After the given delay, the coroutine saves each neighbour's targetPosition and shifts it away
 * from the centre, with nearer neighbours shifted farther. The shift strength shrinks with each
 * successive neighbour. The saved targets are restored 0.1 s after the last push. The Symbol must
 * sit on the same GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExplosionEffect : MonoBehaviour {

    private Symbol currentSymbol;

    public List<Symbol> symbols;
    public List<Vector3> targetPositions;

    public float explosionForce = 0.0003f;
    public float explosionRange = 0.03f;

    public void PlayExplosion(float delay) {
        StartCoroutine(Explosion(delay));
    }

    IEnumerator Explosion(float delay) {
        yield return new WaitForSeconds(delay);
        currentSymbol = GetComponent<Symbol>();
        symbols = currentSymbol.getNeighbourList();
        float startExplosionForce = explosionRange;
        float currentExplosionForce = startExplosionForce;
        int maxSymbols = 24;

        Vector3 maxDistance = Vector3.zero;
        // Cleared so that index i lines up with symbols[i] when the targets are restored.
        targetPositions.Clear();
        for (int i = 0; i < symbols.Count; i++) {
            if ((symbols[i].transform.position - currentSymbol.transform.position).sqrMagnitude > maxDistance.sqrMagnitude) {
                maxDistance = symbols[i].transform.position - currentSymbol.transform.position;
            }

            // Saves the original targets for restoring later, in the order of symbols.
            targetPositions.Add(symbols[i].targetPosition);
        }

        for (int i = 0; i < symbols.Count; i++) {
            // Also true when i is 0, so a 0.05 s pause comes before the first push and again every
            // eight neighbours.
            if (i % 8 == 0) {
                yield return new WaitForSeconds(0.05f);
            }
            
            Vector3 direction = Vector3.zero;
            direction = symbols[i].transform.position - currentSymbol.transform.position;
            // The shift is (maxDistSq - distSq) * force, so the farthest neighbour does not move.
            // For example, with a farthest squared distance of 4, a neighbour at distance 1 and a
            // force of 0.03, the shift is 3 * 0.03 = 0.09 units.
            symbols[i].targetPosition += direction.normalized * (maxDistance.sqrMagnitude - direction.sqrMagnitude) * currentExplosionForce;
            // The force falls faster when there are fewer neighbours. With 16 neighbours the
            // factor is 1 + 8 * 0.005 = 1.04, so each step subtracts 0.000312.
            currentExplosionForce -= explosionForce * (1 + (maxSymbols - symbols.Count) * 0.005f);
        }
        yield return new WaitForSeconds(0.1f);
        for (int i = symbols.Count - 1; i >= 0; i--) {
            symbols[i].targetPosition = targetPositions[i];
        }
    }

}
