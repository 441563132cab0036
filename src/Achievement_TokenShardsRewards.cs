/*
 * Progress achievement that counts token owners tied to a chosen shard type, both those recorded
 * in the profile and those with tokens still pending in the token manager, and unlocks once the
 * count reaches the target. The count is rebuilt from scratch on every check, which runs whenever
 * the shard manager reports a new token owner. A null shard type matches any owner that has a
 * shard.
 */
using System;
using UnityEngine;

public class Achievement_TokenShardsRewards : Achievement
{
    [SerializeField] private ShardType m_shardType = null;
    [SerializeField] private int m_target;

    public override bool HasProgress
    {
        get { return true; }
    }

    public override void Load()
    {
        base.Load();
        ShardManager.OnTokenOwnerCreated += OnTokenOwnerCreated;
    }

    public override void Unload()
    {
        ShardManager.OnTokenOwnerCreated -= OnTokenOwnerCreated;
        base.Unload();
    }

    protected override void CheckCompletion()
    {
        ProfileManager profileManager = ProfileManager.Instance;
        if (profileManager != null)
        {
            int count = 0;
            Fentera.Data.ProfileData profile = profileManager.Profile;
            for (int i = 0; i < profile.TokenOwners.Count; i++)
            {
                string tokenOwnerId = profile.TokenOwners[i];
                TokenOwner tokenOwner = TokenOwner.GetTokenOwnerById(tokenOwnerId);
                if (CheckTokenOwner(tokenOwner, m_shardType))
                {
                    count++;
                }
            }

            TokenManager tokenManager = TokenManager.Instance;
            if (tokenManager != null)
            {
                for (int i = 0; i < tokenManager.Pending.Count; i++)
                {
                    Token token = tokenManager.Pending[i];
                    if (CheckTokenOwner(token.Owner, m_shardType))
                    {
                        count++;
                    }
                }
            }

            // Percentage floored to a whole number, e.g. 3 owners toward a target of 8 gives 37.5,
            // stored as 37.
            Progress = Mathf.FloorToInt((count / (float)m_target) * 100);
            if (count >= m_target)
            {
                AchievementManager.Instance.UnlockAchievement(this);
            }
        }
    }

    /// <summary>
    /// True for a non-null owner that has a shard, and when a shard type is set, only if the shard
    /// ids are equal.
    /// </summary>
    private bool CheckTokenOwner(TokenOwner tokenOwner, ShardType shardType)
    {
        if (tokenOwner == null)
        {
            return false;
        }

        ShardType tokenOwnerType = tokenOwner.Shard;
        if (tokenOwnerType == null)
        {
            return false;
        }

        if (shardType != null && tokenOwnerType.Id != shardType.Id)
        {
            return false;
        }

        return true;
    }

    private void OnTokenOwnerCreated(TokenOwner tokenOwner)
    {
        CheckCompletion();
    }
}
