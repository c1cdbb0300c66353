#!/usr/bin/env bash
# Writes src/ZenteTro/Droid/Resource.Designer.cs: the Resource class with the ids that Debian's
# aapt (packages aapt and android-framework-res) assigns to this app's resources, from
# AndroidManifest.xml and Resources/. aapt takes only lower-case file names: they are lower-cased
# for it and, as Xamarin.Android does, the ids keep the file names' case. The output is committed;
# run this again after changing a resource.
set -euo pipefail
cd "$(dirname "$0")/.."
tmp=$(mktemp -d)
trap 'rm -rf "$tmp"' EXIT
casemap=()
for file in Resources/*/*.*; do
    name=$(basename "$file")
    lower=$(printf '%s' "$name" | tr 'A-Z' 'a-z')
    mkdir -p "$tmp/res/$(basename "$(dirname "$file")")"
    cp "$file" "$tmp/res/$(basename "$(dirname "$file")")/$lower"
    casemap+=(-e "s/ ${lower%%.*}=/ ${name%%.*}=/")
done
mkdir -p "$tmp/gen"
aapt package -f -m -M AndroidManifest.xml -S "$tmp/res" -I /usr/share/android-framework-res/framework-res.apk -J "$tmp/gen"
{
    cat <<'EOF'
#pragma warning disable 1591

namespace ZenteTro.Droid 
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
    public partial class Resource 
    {
        static Resource()
        {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }
EOF
    echo
    echo "        // The ids below were made by 002_PelveNix/Resources/make-resource-ids.sh:"
    echo "        // aapt package -f -m -M AndroidManifest.xml -S Resources -I /usr/share/android-framework-res/framework-res.apk"
    sed "${casemap[@]}" "$tmp"/gen/com/*/*/R.java | awk '
        /public static final class [a-z]+ \{/ { cls = $5; n = 0; next }
        /public static final int / { split($5, kv, "="); sub(";", "", kv[2]); names[n] = kv[1]; values[n] = kv[2]; n++; next }
        /^    \}/ {
            if (n > 0) {
                print ""
                print "        public partial class " toupper(substr(cls, 1, 1)) substr(cls, 2)
                print "        {"
                for (i = 0; i < n; i++) print "            public const int " names[i] " = " values[i] ";"
                print "        }"
            }
            n = 0
        }'
    cat <<'EOF'
    }
}
EOF
} > src/ZenteTro/Droid/Resource.Designer.cs
