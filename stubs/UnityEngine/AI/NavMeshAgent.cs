// Stand-in for UnityEngine.AI.NavMeshAgent (engine, not rebuilt): no navmesh; walks straight to its destination.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;

        private Vector3 m_destination;
        private bool m_hasPath;

        public Vector3 destination
        {
            get { return m_destination; }
            set { m_destination = value; m_hasPath = true; }
        }

        private void Update()
        {
            if (!m_hasPath || isStopped) return;
            // Constant speed with no acceleration or braking, unlike Unity's agent, which
            // accelerates and brakes.
            transform.position = Vector3.MoveTowards(transform.position, m_destination, speed * Time.deltaTime);
            if (transform.position == m_destination) m_hasPath = false;
        }
    }
}
