/*
 * Evaluates points on quadratic, cubic or any-order Bezier curves in 3D. A caller stores control
 * points with a set method, chooses the curve parameter with setMu, calls the matching next method
 * and then reads getResult. The result lives in one field that every next call resets and
 * overwrites.
 */
using UnityEngine;

public class BezierPath {

    // Use this for initialization
	public BezierPath(){
        resultPoint = new PathPoint();
        initResultPoint ();
	}

	//---베지어 곡선---
	//3차 베지어 커브 v0, v1, v2
	//p1 : v0, p2 : v1, p3 : v2
	/// <summary>
	/// 3점의 베지어곡선 세팅.
	/// </summary>
	/// <param name="p1">시작점.</param>
	/// <param name="p2">중간점.</param>
	/// <param name="p3">도착점.</param>
    public void setBezier3(PathPoint p1, PathPoint p2, PathPoint p3){
		this.p1 = p1; this.p2 = p2; this.p3 = p3;
	}

	/// <summary>
	/// 다음 포인트 산출.
	/// </summary>
	public void nextBezier3(){
        initResultPoint();
        // This is the quadratic form (1-mu)^2·p1 + 2·mu·(1-mu)·p2 + mu^2·p3; at mu 0.5 the weights
        // are 0.25, 0.5 and 0.25. mu is not clamped, so values outside 0 to 1 extrapolate past the
        // end points.
        float mu2 = mu * mu;
        float mum1; float mum12;
        mum1 = 1 - mu; 
        mum12 = mum1 * mum1;
        resultPoint.x = p1.x * mum12 + 2 * p2.x * mum1 * mu + p3.x * mu2;
        resultPoint.y = p1.y * mum12 + 2 * p2.y * mum1 * mu + p3.y * mu2;
        resultPoint.z = p1.z * mum12 + 2 * p2.z * mum1 * mu + p3.z * mu2; 
    }

	//4차 베지어
	//v0, v1, v2, v3 네점 사용

	/// <summary>
	/// 4점 베지어곡선 세팅.
	/// </summary>
	/// <param name="p1">시작점.</param>
	/// <param name="p2">중간점 1.</param>
	/// <param name="p3">중간점 2.</param>
	/// <param name="p4">도착점.</param>
	public void setBezier4(PathPoint p1, PathPoint p2, PathPoint p3, PathPoint p4){
		this.p1 = p1; this.p2 = p2; this.p3 = p3; this.p4 = p4;
	}

	/// <summary>
	/// 다음 포인트 산출 4차 베지어. //v0, v1, v2, v3 네점 사용
	/// </summary>
	public void nextBezier4(){
        initResultPoint();
		float mum1; float mum13; float mu3;

		mum1 = 1 - mu;

		mum13 = mum1 * mum1 * mum1;
		mu3 = mu * mu * mu;

        // The cubic weights are (1-mu)^3, 3mu(1-mu)^2, 3mu^2(1-mu) and mu^3. At mu 0.5 they are
        // 0.125, 0.375, 0.375 and 0.125, which sum to 1.
        resultPoint.x = (mum13 * p1.x + 3 * mu * mum1 * mum1 * p2.x + 3 * mu * mu * mum1 * p3.x + mu3 * p4.x);
        resultPoint.y = (mum13 * p1.y + 3 * mu * mum1 * mum1 * p2.y + 3 * mu * mu * mum1 * p3.y + mu3 * p4.y);
        resultPoint.z = (mum13 * p1.z + 3 * mu * mum1 * mum1 * p2.z + 3 * mu * mu * mum1 * p3.z + mu3 * p4.z);
        }

	/// <summary>
	/// N차 베지어 커브 세팅.
	/// </summary>
	/// <param name="arrPn">베지어 배열 포인트.</param>
	public void setBezierN(PathPoint[] arrPn){
		this.arrPn = arrPn;
	}

	/// <summary>
	/// 다음 포인트 산출.
	/// </summary>
	public void nextBezierN(){
		int k, kn, nn, nkn;
		float blend, muk, munk;
        // index is the curve degree n, one less than the number of control points. An empty array
        // gives -1, so the loop never runs and the result stays at the origin.
        int index = arrPn.Length - 1;
        initResultPoint();
        muk = 1;
        munk = Mathf.Pow(1 - mu, (float) index);

        for (k = 0; k <= index; k++) {
            nn = index;
            kn = k;
            nkn = index - k;
            // blend starts as mu^k·(1-mu)^(n-k). munk is then recomputed with exponent n-k-1,
            // ready for the next k.
            blend = muk * munk;
            muk *= mu;
            munk = Mathf.Pow(1 - mu, (float) (index - k - 1));
            // This loop multiplies by n, n-1, …, 1 while dividing step by step by k! and (n-k)!,
            // which yields the binomial coefficient without computing large factorials. For n 3
            // and k 1, it multiplies by 3, 2 and 1 and divides once by 2, giving 3.
            while (nn >= 1) {
                blend *= nn;
                nn--;
                if (kn > 1) {
                    blend /= (float) kn;
                    kn--;
                }
                if (nkn > 1) {
                    blend /= (float) nkn;
                    nkn--;
                }
            }
            resultPoint.x += arrPn[k].x * blend;
            resultPoint.y += arrPn[k].y * blend;
            resultPoint.z += arrPn[k].z * blend;
        } 
    }

    /// <summary>
    /// 매 프레임 포인트의 초기화.
    /// </summary>
    public void initResultPoint() {
        // Every next method calls this first. nextBezierN depends on it because it adds terms with
        // +=.
        resultPoint.x = 0;
        resultPoint.y = 0;
        resultPoint.z = 0;
    }

	/// <summary>
	/// 현재 위치 서기.
	/// </summary>
	/// <param name="mu">Current.</param>
    public void setMu(float mu){
        this.mu = mu;
    }

    /// <summary>
    /// 계산된 다음 포인트값 전달.
    /// </summary>
    public PathPoint getResult() {
        return resultPoint;
    }


    private PathPoint p1, p2, p3, p4;
    private PathPoint[] arrPn;
    private float mu;
    private PathPoint resultPoint;
}
