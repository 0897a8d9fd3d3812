/*
 * Moves the Avatar1 object along a spline through five transforms, then back along them in
 * reverse, and draws the spline as a red gizmo.
 */
using UnityEngine;

public class PathSplines : MonoBehaviour
{
    public Transform[] trans;
    LTSpline spline;
    GameObject avatar1;
    float iter;
    void OnEnable()
    {
        // OnEnable runs before Start, so the spline exists when Start begins the tween. trans
        // needs at least five entries.
        spline = new LTSpline (new Vector3[]{
        trans[0].position, //phantom control point (End point)
        trans[1].position, //Anchor1
        trans[2].position, //Anchor2
        trans[3].position, //Anchor3
        trans[4].position}); //Start point
    }

    void Start () {
        avatar1 = GameObject.Find("Avatar1");                  
        LeanTween.move(avatar1, spline, 6.5f).setOrientToPath( true ).setRepeat(1).setOnComplete(()=>{
            var points = new Vector3[]{
            trans[4].position,
            trans[3].position,
            trans[2].position,
            trans[1].position,
            trans[0].position};
            LeanTween.moveSpline(avatar1, points, 6.5f);
        }).setEase(LeanTweenType.easeOutQuad);
    }
    void Update()
    {
        // At 0.07 per second, iter passes 1 after about 14.3 seconds and restarts at 0.
        iter += Time.deltaTime * 0.07f;
        if (iter > 1f)
            iter = 0;
    }

    void OnDrawGizmos()
    {
        // Draw it in game space
        if (spline == null) {
            // Builds the spline on demand when none exists yet, such as when gizmos are drawn in
            // the editor outside play mode.
            OnEnable();
        } 
        
            Gizmos.color = Color.red;
        if ( spline != null )
            spline.gizmoDraw();    
            
    }
}
