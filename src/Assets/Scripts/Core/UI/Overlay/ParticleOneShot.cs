using UnityEngine;
using System.Collections;

/// <summary>파티클 효과를 출력하는 클래스입니다.</summary>
public class ParticleOneShot : MonoBehaviour {
    
    /// <summary> 파티클 출력시간 입니다. </summary>
    private float life_time;

    /// <summary>파티클 재생 함수입니다.</summary>
    public void Play() {

        //지속시간을 갖고온다.
        life_time = gameObject.GetComponent<ParticleSystem>().duration;

        //파티클 재생
        gameObject.GetComponent<ParticleSystem>().Play();

        //지속시간 대기
        StartCoroutine("PlayParticle");
    }

    /// <summary>파티클 효과를 출력하는 코루틴함수입니다.</summary>
    IEnumerator PlayParticle() {
        // Waits one system duration, then destroys the whole object, so particles still alive
        // vanish with it.
        yield return new WaitForSeconds(life_time);   // 파티클 실행시간 만큼 기다리기

        //효과이후 객체 삭제
        Destroy(gameObject);
    }
}
