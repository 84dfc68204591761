/*
 * Animates coins flying from a template's position to a target, while counting a displayed total
 * up. Init clones the template into a fixed pool. StartEmission works out the amount each coin
 * adds and starts a coroutine that emits pooled coins at random intervals. Update moves every
 * emitted coin toward the target with Perlin jitter. Each arrival adds its step to the counter,
 * and the last emitted coin sets the final total exactly.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class ZALTANOCoins : ZALTANO.ZALTANOElement {
    /// <summary>
    /// One pooled coin, inactive until Emit and deactivated again on arrival or Reset.
    /// </summary>
    public class Coin {
        RectTransform rect;
        RectTransform target;
        RectTransform origin;
        public Action onReachTarget;
        bool reached;
        bool emmited;
        float speed;
        float noise;
        bool last;

        /// <summary>
        /// The coin starts hidden. The target and origin transforms are shared with every other
        /// coin.
        /// </summary>
        public Coin(RectTransform rect, RectTransform target, RectTransform origin, float speed, Action onReachTarget) {
            this.rect = rect;
            rect.gameObject.SetActive(false);
            this.target = target;
            this.onReachTarget = onReachTarget;
            this.origin = origin;
            this.speed = speed;
        }

        /// <summary>
        /// Hides the coin and stops it flying without running its arrival callback.
        /// </summary>
        public void Reset() {
            rect.gameObject.SetActive(false);
            emmited = false;
        }

        public void Emit() {
            rect.gameObject.SetActive(true);
            rect.position = origin.position;
            // Each coin samples the noise from its own spot, so coins drift apart.
            noise = UnityEngine.Random.Range(0f, 100f);
            reached = false;
            emmited = true;
        }

        public void Fly() {
            if (!reached && emmited) {
                // Each frame the coin moves a fraction of the way, unscaledDeltaTime × speed. The
                // Perlin offsets lie in 0 to 1 and shift the aim point.
                rect.position = Vector2.Lerp(rect.position, target.position + new Vector3(Mathf.PerlinNoise(noise, Time.unscaledTime), Mathf.PerlinNoise(Time.unscaledTime, noise)), Time.unscaledDeltaTime * speed);
                // Arrival is within 1 world unit, measured as squared distance below 1. The
                // callback runs before reached is set.
                float distance = (target.position - rect.position).sqrMagnitude;
                if (distance < 1f) {
                    rect.gameObject.SetActive(false);
                    onReachTarget();
                    reached = true;
                    emmited = false;
                }
            }
        }
    }
    public RectTransform coin;
    public RectTransform emitTarget;
    public Text emitFromText;
    public Text emitToText;
    /// <summary>
    /// Upper limit on coins per emission, because StartEmission clamps steps to it.
    /// </summary>
    public int poolSize = 10;
    public float emissionRate = 0.1f;
    public float emissionSpeed = 1f;
    public float rateVariation = 0.3f;
    public float speedVariation;
    Coin[] coinPool;
    float from;
    float to;
    float step;
    int currentCoinIndex;
    int targetTo;
    int targetFrom;

    /// <summary>
    /// Clones are parented beside the template, and the template is their origin. Each clone's
    /// speed is emissionSpeed plus a random value from 0 to speedVariation, fixed for its lifetime.
    /// </summary>
    public override void Init() {
        coinPool = new Coin[poolSize];
        for (int i = 0; i < poolSize; i++) {

            RectTransform newCoin = Instantiate<RectTransform>(coin);
            newCoin.SetParent(coin.parent);
            newCoin.localScale = new Vector3(1f, 1f, 1f);
            coinPool[i] = new Coin(newCoin, emitTarget, coin.GetComponent<RectTransform>(), emissionSpeed + UnityEngine.Random.Range(0f, speedVariation), OnCoinReached);
        }
    }

    /// <summary>
    /// Assumes Init has filled the pool.
    /// </summary>
    protected override void Update() {
        for (int i = 0; i < coinPool.Length; i++) {
            coinPool[i].Fly();
        }
    }

    /// <summary>
    /// Waits first, then emits, using one pooled coin per step in index order.
    /// </summary>
    IEnumerator Emission(int steps) {
        for (int i = 0; i < steps; i++) {

            yield return new WaitForSecondsRealtime(emissionRate + UnityEngine.Random.Range(0f, rateVariation));
            // A coin may still carry the final-total callback from an earlier emission, so the
            // callback is reset for each emission.
            coinPool[currentCoinIndex].onReachTarget = OnCoinReached;
            // The index starts at 0 and advances once per step, so only the coin at steps - 1, the
            // last one emitted, sets the exact total.
            if ((currentCoinIndex >= steps - 1)) {
                coinPool[currentCoinIndex].onReachTarget = () => {
                    to = targetTo;
                    emitToText.text = targetTo.ToString();
                };
            }
            coinPool[currentCoinIndex++].Emit();
            from -= step;
        }
    }

    void OnCoinReached() {
        // A coin that lands after the last one leaves the total at targetTo.
        to = Mathf.Min(to + step, targetTo);
        emitToText.text = ((int)to).ToString();
    }

    public void SetTexts(Text fromText, Text toText) {
        emitFromText = fromText;
        emitToText = toText;
    }

    public void ResetCoins() {
        foreach (Coin c in coinPool) {
            c.Reset();
        }
    }

    /// <summary>
    /// Shows to immediately. Each coin later adds an equal share of from, until the display reaches
    /// to + from.
    /// </summary>
    public void StartEmission(float steps, int from, int to) {
        StopAllCoroutines();
        currentCoinIndex = 0;
        emitToText.text = to.ToString();
        this.from = from;
        this.to = to;
        // Clamped before step is computed, so 20 steps with a pool of 10 give ten coins.
        steps = Mathf.Clamp(steps, 0, poolSize);
        // The expression reduces to from / steps. For example, from 100, to 50 and 4 steps give a
        // step of 25 and a total of 150. The counter reads 75, 100 and 125 after the first three
        // coins land, and 150 after the last.
        step = (to + from - to) / steps;
        targetTo = to + from;
        targetFrom = 0;
        // Stops any earlier emission. Coins already in flight keep flying and still add to the
        // counter.
        StartCoroutine(Emission(Mathf.RoundToInt(steps)));



    }
}
