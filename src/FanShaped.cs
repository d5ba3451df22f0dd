using UnityEngine;

public class FanShaped {
	public Vector2 pos1, pos2, pos3, pos4;
	public float r, r2;
	public Vector2 o;
	public float theta;
	public float phi;

	public FanShaped() {
		pos1 = new Vector2 ();
		pos2 = new Vector2 ();
		pos3 = new Vector2 ();
		pos4 = new Vector2 ();
		r = 0;
		r2 = 0;
		o = new Vector2 ();
		phi = 0;
	}

	public FanShaped(Vector2 pos1, Vector2 pos2, Vector2 pos3, Vector2 pos4) {
		this.pos1 = pos1;
		this.pos2 = pos2;
		this.pos3 = pos3;
		this.pos4 = pos4;
		r = 0;
		r2 = 0;
		o = new Vector2 ();
		phi = 0;
		CalcR ();
	}

	public void SetValue(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4) {
		pos1 = p1;
		pos2 = p2;
		pos3 = p3;
		pos4 = p4;
		CalcR ();
	}

	private void CalcR() {
		float outerChord = Vector2.Distance (pos2, pos1);
		r2 = Vector2.Distance (pos1, pos4);
		Vector2 a = pos4 - pos1;

		// This works out to -halfChord*|a|/a.x, so r is positive only when pos4 lies left of pos1
		// and infinite when a.x is zero. Example: pos1 (1,0), pos2 (-1,0), pos4 (0,-1) give
		// r≈1.414 and o=(0,-1).
		r = outerChord / 2 / Mathf.Cos (Mathf.Atan2 (a.y, a.x)) * (-1);

		phi = Mathf.Atan2 (-1 * a.y, -1 * a.x);
		o = new Vector2 (pos1.x - r * Mathf.Cos (phi), pos1.y - r * Mathf.Sin (phi));
		theta = Mathf.PI / 2 - phi;
	}

	public Vector2 CalcOuterCircumferencePoint(float t) {
		// t sweeps the angle from phi to pi-phi, which is symmetric about the vertical through o.
		// t=0 returns pos1.
		float angle = t * (2 * theta) + phi;
		return new Vector2 (r * Mathf.Cos (angle), r * Mathf.Sin (angle)) + o;
	}

	public Vector2 CalcInternalCircumferencePoint(float t) {
		float angle = t * (2 * theta) + phi;
		return new Vector2 ((r - r2) * Mathf.Cos (angle), (r - r2) * Mathf.Sin (angle)) + o;
	}
}
