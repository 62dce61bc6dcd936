/*
 * Keeps the running ActWork scripts and starts each one as it is added. On every Update it
 * advances them, then ends and drops those that report finished.
 */
using System.Collections.Generic;

namespace Client.Act
{
    public class ActWorkManager
    {
        /// <summary>
        /// 增加剧本
        /// </summary>
        /// <param name="actWork"></param>
        public void Add(ActWork actWork)
        {
            if (actWork == null)
            {
                return;
            }

            m_listActWork.Add(actWork);

            actWork.Start();
        }

        /// <summary>
        /// 更新剧本
        /// </summary>
        public void Update()
        {
            // Walking backwards lets RemoveAt drop the current entry without skipping the next
            // one; a work that finishes inside its own Update is ended in the same pass.
            for (int i = m_listActWork.Count - 1; i >= 0; --i)
            {
                ActWork actWork = m_listActWork[i];

                if (actWork != null)
                {
                    actWork.Update();

                    if (actWork.IsFinished)
                    {
                        actWork.End();
                        m_listActWork.RemoveAt(i);
                    }
                }
            }
        }

        private List<ActWork> m_listActWork = new List<ActWork>();
    }
}
