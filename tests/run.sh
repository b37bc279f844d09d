#!/bin/bash
# Makes the sample database anew, starts the site on a free port and checks its jobs with curl and psql.
cd "$(dirname "$0")/.."
service postgresql start > /dev/null
su postgres -c "dropdb --if-exists quasalia && dropuser --if-exists quasalia"
PORT=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
URL=http://127.0.0.1:$PORT/Project/EditProject.aspx
mkdir -p run
PORT=$PORT setsid ./start.sh > run/test.log 2>&1 &
trap "kill -- -$!" EXIT
for i in $(seq 180); do curl -sf -o /dev/null $URL && break; sleep 1; done

passed=0 failed=0
check() { if grep -q -E "$3" <<< "$2"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL $1: ${2:0:300}"; fi; }
sql() { PGPASSWORD=quasalia psql -h 127.0.0.1 -U quasalia -tAc "$1" | tr '\n' '|'; }
viewstate() { curl -s $URL?ProjectID=1 | sed -n 's/.*id="__VIEWSTATE" value="\([^"]*\)".*/\1/p'; }
save() {
    curl -s -o /dev/null -w '%{http_code} %{redirect_url}' $URL?ProjectID=1 --data-urlencode "__VIEWSTATE=$(viewstate)" --data-urlencode "RewardInfo=$1" \
        --data-urlencode "FAQInfo=$2" -d "ProjectDesc=$3" -d 'ADInfo=[{"toolPhotoAddr":"p.jpg"}]&ProjectDescDetail=e&VideoCode=v&ADContent=a&ADForwardPhotoAddr=f&BackEmailContent=b&CancelEmailContent=c'
}

check show "$(curl -s $URL?ProjectID=1 | tr -d '\n')" 'Name">星空投影灯<.*广东 深圳.*科技.*Editor">李明<.*写清楚项目的来由.*"投影灯一盏".*2人支持.*"包邮吗\?".*"ProjectPics/ad1.jpg".*谢谢支持'
check "show without ProjectID" "$(curl -s -w %{http_code} $URL)" '200$'

python3 -c "import struct, sys; sys.stdout.buffer.write(b'BM' + struct.pack('<IIIIiiHHIIiiII', 360054, 0, 54, 40, 400, 300, 1, 24, 0, 360000, 0, 0, 0, 0) + bytes(360000))" > run/photo.bmp
rm -f src/QuasaLiaWeb/Project/ProjectPics/P1001*
answer=$(curl -s $URL?ProjectID=1 -F "__VIEWSTATE=$(viewstate)" -F ProjectAvatar=@run/photo.bmp)
for size in 280X210 200X150 140X105 105X80; do
    check "upload $size" "$answer $(file src/QuasaLiaWeb/Project/ProjectPics/P100117$size.jpg)" "^<script>parent.callbackUpload\(.*\"fileName${size}path\":\"ProjectPics/P100117$size.jpg\".*JPEG image data.* ${size/X/x},"
done

check save "$(save '[{"rewardid":"1","amount":"15.5","description":"改","quantity":"8"},{"rewardid":"0","amount":"199","description":"新","quantity":"5"}]' '[{"title":"Q1","answer":"A1"},{"title":"Q2","answer":"A2"}]' d)" "^302 http://127.0.0.1:$PORT/Account/Settings.aspx\?tab=projectlist$"
check "saved rows" "$(sql "select RewardID || Description || Amount || ':' || Quantity from ProjectReward where ProjectID = 1 order by 1;
    select Sequnce || QuestionTitle || Answer from ProjectFAQ where LastUpdate > now() - interval '1 minute' order by 1;
    select Addr from ProjectADPhoto where ProjectID = 1; select concat_ws(' ', Description, DetailDesc, VideoCode, ADContent, ADPhoto, BackEmail, CancelEmail) from Project where ProjectID = 1")" '^1改15.50:8\|4新199.00:5\|1Q1A1\|2Q2A2\|p.jpg\|d e v a f b c\|$'
check "project list" "$(curl -s ${URL%Project/*}Account/Settings.aspx)" '<a href="../Project/EditProject.aspx\?ProjectID=1">星空投影灯</a>'

check "failed save" "$(save '[{"rewardid":3,"amount":1,"description":"x","quantity":1}]' '[]' x)" '^500 $'
check "failed save stores nothing" "$(sql "select RewardID from ProjectReward where ProjectID = 1 order by 1; select QuestionTitle from ProjectFAQ order by 1; select Description from Project where ProjectID = 1")" '^1\|4\|Q1\|Q2\|d\|$'

echo "$passed passed, $failed failed"
[ $failed == 0 ] || { tail run/test.log; false; }
